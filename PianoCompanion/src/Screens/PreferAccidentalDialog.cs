using System;
using System.Linq;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using UIKit;

namespace PianoCompanion.Screens
{
	/// <summary>The spellings of a chord, its root as sharp or flat (D♭ or C♯); a tap on one gives the chord so spelled and goes back.</summary>
	public sealed class PreferAccidentalDialog : BaseDialogViewController
	{
		public PreferAccidentalDialog() : base(new RootElement("Spelling"))
		{
		}

		public Chord ChordItem { get; set; }

		public event Action<Chord> OnChanged;

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			var section = new Section();
			var spellings = Enum.GetValues(typeof(ChordAccidentalChangeEnum)).Cast<ChordAccidentalChangeEnum>()
				.Select(change => ChordItem.SpelledOn(change.Spell(ChordItem.RootNoteName))).GroupBy(c => c.RootNoteName).Select(g => g.First());
			foreach (var chord in spellings)
				section.Add(new StringElement(chord.Name + " | " + chord.NotesString, () => {
					NavigationController.PopViewController(true);
					OnChanged?.Invoke(chord);
				}));
			Root.Add(section);
		}
	}
}
