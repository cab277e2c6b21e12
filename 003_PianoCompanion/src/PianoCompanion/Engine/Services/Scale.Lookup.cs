namespace PianoCompanion.Engine.Services {
	public sealed partial class Scale
	{
		/// <summary>The root a chord picked for this scale is looked up on, when one is set.</summary>
		public int? RootNote { get; set; }

		/// <summary>The octave the play panel plays the scale in; 0 while unset.</summary>
		public int Octave { get; set; }

		/// <summary>Plays the scale's notes up once through the app's player.</summary>
		public void PlayOnce ()
		{
			PianoCompanion.Controls.PianoSounds.Player?.PlayArpeggio (GetScaleFormula (Octave == 0 ? 4 : Octave, Octave == 0 ? 4 : Octave));
		}
	}
}
