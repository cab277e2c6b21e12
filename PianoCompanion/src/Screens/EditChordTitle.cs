/*
 * Renames a chord. ViewDidLoad shows an entry filled with ChordItem's name. Save takes the chord
 * that Transformed returns on the same root with default alterations, sets the trimmed text as its
 * short name, pops the screen and raises Saved with it.
 */
using System;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using UIKit;

namespace PianoCompanion.Screens
{
	/// <summary>The chord's name in a text entry; Save gives the chord so named and goes back.</summary>
	public sealed class EditChordTitle : BaseDialogViewController
	{
		EntryElement _name;

		public EditChordTitle() : base(new RootElement("Name"))
		{
		}

		public Chord ChordItem { get; set; }

		public event Action<Chord> Saved;

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Root.Add(new Section { (_name = new EntryElement("Name", "Chord name", ChordItem.Name)) });
			NavigationItem.RightBarButtonItem = new UIBarButtonItem("Save", UIBarButtonItemStyle.Plain, (s, e) => {
				// Blank or whitespace-only text leaves the screen open, and nothing is raised.
				if (string.IsNullOrWhiteSpace(_name.Value))
					return;
				var chord = ChordItem.Transformed(ChordItem.Root, default(ChordService.Alts));
				chord.setShortName(_name.Value.Trim());
				NavigationController.PopViewController(true);
				Saved?.Invoke(chord);
			});
		}
	}
}
