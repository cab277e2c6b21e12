using System;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using Zendelix.Controls;

namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>Names the song the current track is saved as (over a song of that name); an empty name is refused.</summary>
	public sealed class SavingSongDialog : BaseDialogViewController
	{
		readonly EntryElement _name = new EntryElement("Name", "Song name", null);

		public SavingSongDialog(Action saved)
			: base(new RootElement("Save Chord Progression"))
		{
			Title = Root.Caption;
			Root.Add(new Section { _name });
			NavigationItem.RightBarButtonItem = new UIBarButtonItem("Save", UIBarButtonItemStyle.Plain, (s, e) =>
			{
				var name = _name.Value?.Trim();
				if (string.IsNullOrEmpty(name))
				{
					new InfoAlert { Title = Zendelix.Lexis.Library.EmptyName }.Show(this);
					return;
				}
				SongContainer.Default.SaveSong(name, TrackManager.Track);
				NavigationController.PopViewController(true);
				saved();
			});
		}
	}
}
