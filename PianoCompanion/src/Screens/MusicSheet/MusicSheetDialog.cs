using System;
using MonoTouch.Dialog;
using PianoCompanion.Screens.ChordProgression;

namespace PianoCompanion.Screens.MusicSheet
{
	/// <summary>The track's chords as a sheet, one row each: a tap on one tells ChooseChord and closes the sheet (shown alone or pushed).</summary>
	public sealed class MusicSheetDialog : BaseDialogViewController
	{
		public event EventHandler<ChordChangedEventAgrs> ChooseChord;

		public MusicSheetDialog(TrackItemInfo trackItemInfo) : base(new RootElement("Music sheet"))
		{
			var section = new Section();
			foreach (var item in trackItemInfo.CurrentTrack.Items)
			{
				var chord = item.Item.Chord;
				section.Add(new StringElement(chord.Name + " | " + chord.NotesString, () => {
					ChooseChord?.Invoke(this, new ChordChangedEventAgrs(chord));
					if (NavigationController.PresentingViewController != null)
						NavigationController.DismissViewController(true, null);
					else
						NavigationController.PopViewController(true);
				}));
			}
			Root.Add(section);
		}
	}
}
