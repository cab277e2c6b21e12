/*
 * Edits a chord's root and type, and reports the outcome through events rather than a return
 * value. ViewDidLoad builds the two selectors from ChordItem and adds a Remove row when a library
 * was given. It also sets a Save button that pops the screen and then raises Saved with the chord
 * that ChordService.Build makes from the chosen root and type index. Remove deletes the matching
 * library entry and raises Deleted. ChordItem must be set before the view loads.
 */
using System;
using MonoTouch.Dialog;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using UIKit;

namespace PianoCompanion.Screens
{
	/// <summary>The chord's root and type: Save gives the chord so changed, Remove takes it out of the library; both go back.</summary>
	public sealed class EditChord : BaseDialogViewController
	{
		/// <summary>
		/// May be null; the Remove row is then never added, so Remove can't run without a library.
		/// </summary>
		readonly Library _library;
		RootSelectorElement _root;
		ChordTypeSelectorElement _type;

		public EditChord(Library library) : base(new RootElement("Chord"))
		{
			_library = library;
		}

		public Chord ChordItem { get; set; }

		public event Action<Chord> Saved;

		public event Action Deleted;

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			_root = new RootSelectorElement((Zendelix.Services.Semitone)ChordItem.Root);
			// A negative TypeIndex on the chord falls back to 0, the first type; for example -1
			// gives 0.
			_type = new ChordTypeSelectorElement { TypeIndex = Math.Max(ChordItem.TypeIndex, 0) };
			Root.Add(new Section { _root, _type });
			if (_library != null)
				Root.Add(new Section { new StringElement("Remove", Remove) });
			NavigationItem.RightBarButtonItem = new UIBarButtonItem("Save", UIBarButtonItemStyle.Plain, (s, e) => {
				NavigationController.PopViewController(true);
				Saved?.Invoke(ChordService.Build((int)_root.Root, _type.TypeIndex));
			});
		}

		void Remove()
		{
			// Entries are matched by comparing their Chord with ChordItem using ==. If none
			// matches, nothing is removed, but Deleted is still raised.
			var index = _library.Items.FindIndex(i => i.Chord == ChordItem);
			if (index >= 0)
				_library.RemoveAt(index);
			Deleted?.Invoke();
		}
	}
}
