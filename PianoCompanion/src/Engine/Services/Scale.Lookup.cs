using System.Linq;

namespace PianoCompanion.Engine.Services {
	public sealed partial class Scale
	{
		/// <summary>The root a chord picked for this scale is looked up on, when one is set.</summary>
		public int? RootNote { get; set; }

		/// <summary>The natural notes the scale holds, for the staff row.</summary>
		public System.Collections.Generic.IEnumerable<PianoCompanion.Controls.ScaleNoteIndexEnum> Natives {
			get { return System.Linq.Enumerable.Range (0, 7).Where (i => GetScaleFormula (4, 4).Any (n => n % 12 == new[] { 0, 2, 4, 5, 7, 9, 11 } [i])).Select (i => (PianoCompanion.Controls.ScaleNoteIndexEnum)i); }
		}

		/// <summary>Chords of the scale, for the staff row: none listed here.</summary>
		public System.Collections.Generic.List<Chord> Chords { get; } = new System.Collections.Generic.List<Chord> ();

		/// <summary>The octave the play panel plays the scale in; 0 while unset.</summary>
		public int Octave { get; set; }

		/// <summary>Plays the scale's notes up once through the app's player.</summary>
		public void PlayOnce ()
		{
			Zendelix.Services.Container.Resolve<Player> ().PlayArpeggio (GetScaleFormula (Octave == 0 ? 4 : Octave, Octave == 0 ? 4 : Octave));
		}
	}
}
