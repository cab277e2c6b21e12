/*
 * Edits one chord through a root selector and a type selector. Each selector change rebuilds the
 * chord with `ChordService.Build` from their values. Save and remove are reported to the owner
 * through the `ChordSaved` and `ChordRemoved` callbacks, followed by a short warning banner.
 * `_chordIndex` is -1 for a new chord, which shows the add button; otherwise it shows remove, and
 * shows save once an edit has happened. Setting `Chord` before the view loads only stores it for
 * `ViewDidLoad` to seed the selectors.
 */
using System;
using System.Threading.Tasks;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using UIKit;
using PianoCompanion.Controls;
using PianoCompanion.Engine;

namespace PianoCompanion.Screens
{
	public sealed partial class CustomChordsDialog : BaseDialogViewController
	{
		/// <summary>
		/// Must be set before a save happens, since `OnChordSaved` invokes it directly.
		/// </summary>
		public Action<Chord> ChordSaved { set; private get; }

		public Action ChordRemoved { set; private get; }
		/// <summary>
		/// When set after load, the chord's root and type are pushed into the selectors and the nav
		/// buttons are recomputed. `_wasChanged` is cleared last to mark the chord as unedited.
		/// </summary>
		public Chord Chord { set {
				_chord = value;
				if (this.ViewIfLoaded == null) {
					_wasChanged = false;
					return;
				}
				_rootSelector.Root = (Zendelix.Services.Semitone)_chord.Root;
				_typeSelector.TypeIndex = _chord.TypeIndex;
				RefreshNameEntry();
				InitNavBarButtons();
				_wasChanged = false;
			} }
		/// <summary>
		/// With no chord, a chord built from root 0 and type 0 is edited as a new one (index -1).
		/// `index` is kept only when a chord is given.
		/// </summary>
		public CustomChordsDialog(Chord currentChord = null, string name = null, int index = 0) : base(UITableViewStyle.Grouped, null, false) {
			_chord = currentChord ?? ChordService.Build(0, 0);
			_chordIndex = currentChord == null ? -1 : index;
		}

		/// <summary>
		/// Examples: index -1 shows add only. Index 2 shows remove, plus save once `_wasChanged` is
		/// true. Right bar items are enabled only while `IsChordValid()` holds.
		/// </summary>
		private void InitNavBarButtons() {
			_removeBtn.Hidden = _chordIndex == -1;
			_addBtn.Hidden = _chordIndex >= 0;
			_saveBtn.Hidden = _chordIndex == -1 || !_wasChanged;
			NavigationItem.RightBarButtonItems.DoIfNotNull(items => items.ForEach(item => item.Enabled = IsChordValid()));
			// Reassigning the array to itself makes the navigation item take up the new enabled
			// states.
			NavigationItem.RightBarButtonItems = NavigationItem.RightBarButtonItems;
		}

		private void RemoveTouched(object sender, EventArgs e) {
			Remove();
		}

		private void Add(Chord chord) {
			// The first section's count is read before the callbacks run. After 50 ms, a blank row
			// is inserted on the main thread just before that section's last row.
			var count = _root[0].Count;
			OnChordSaved(chord);
			OnChordChanged();
			TryShowWarning(Textes.SuccessfullyAdded);
			var element = new StringElement(String.Empty);
			Task.Delay(50).ContinueWith((t) => this.BeginInvokeOnMainThread(() => {
				_root[0].Elements.Insert(count - 1, element);
			}));
		}
		private void Update(Chord chord) {
			OnChordSaved(chord);
			OnChordChanged();
			TryShowWarning(Textes.SuccessfullyUpdated);
		}
		private void Remove() {
			OnChordRemoved();
			TryShowWarning(Textes.SuccessfullyRemoved);
		}

		private void OnChordSaved(Chord chord) {
			ChordSaved(chord);
		}

		private void OnChordRemoved(){
			ChordRemoved();
		}

		public override void ViewDidLoad() {
			base.ViewDidLoad();
			navItem.Title = "Chords";
			EnableSearch = false;
			// The chord's integer root is cast to `Zendelix.Services.Semitone` for the selector.
			_rootSelector = new RootSelectorElement ((Zendelix.Services.Semitone)_chord.Root) {
				IsNullable = true,
			};
			_rootSelector.Changed += ChordChanged;
			_typeSelector = new ChordTypeSelectorElement () {
				TypeIndex = _chord.TypeIndex,
			};
			_typeSelector.Changed += ChordChanged;
			// Layout: section 0 is the name entry, section 1 the root selector, section 2 the type
			// selector.
			_root = new RootElement(String.Empty) {
				new Section("Chord Name") {
					(_nameEntry = new EntryElement(Textes.NotSpecified, String.Empty, "Name", false, true) {
						ForceSetText = Textes.NotSpecified,
					})
				},
				new Section ("Tonality")  {
					_rootSelector
				},
				new Section ("Type") {
					_typeSelector
				}
			};
			Root = _root;
			this.Style = UITableViewStyle.Grouped;
			_nameEntry.SetFocus(true);
			RefreshNameEntry();
			View.AddSubviews(_addBtn, _saveBtn, _removeBtn);
			// Runs the same path as a user edit once. If the starting chord is valid, it is
			// rebuilt from the selectors and `_wasChanged` becomes true.
			ChordChanged (this, new EventArgs ());
		}

		private void ChordChanged(object sender, EventArgs e) {
			// The chord is replaced only when `ActivateSaveBtn` reports the selection valid. An
			// invalid selection keeps the last valid chord but still refreshes the buttons.
			var isValid = ActivateSaveBtn(sender as IBadgable);
			if (isValid) {
				_chord = ChordService.Build ((int)_rootSelector.Root, _typeSelector.TypeIndex);
				_wasChanged = true;
			}
			OnChordChanged();
			// For an existing chord, the table switches to plain style while valid and to grouped
			// style while invalid.
			if (_chordIndex >= 0) {
				Style = isValid ? UITableViewStyle.Plain : UITableViewStyle.Grouped;
			}
		}

		private void OnChordChanged() {
			InitNavBarButtons ();
		}

		private void TryShowWarning(string text, bool longDelay = false) {
			ShowWarning(text, longDelay ? Warning.StringLength.Long : Warning.StringLength.Short);
		}

		private void CancelWarning() {
			CancelOperation(true);
		}

		/// <summary>
		/// Any pending warning is cancelled before the base teardown.
		/// </summary>
		protected override void Dispose(bool disposing) {
			CancelWarning();
			RefreshNameEntry();
			base.Dispose(disposing);
		}

		private RootSelectorElement _rootSelector;
		private ChordTypeSelectorElement _typeSelector;
		private EntryElement _nameEntry;
		private Chord _chord;
		private int _chordIndex;
		private RootElement _root;
		private bool _wasChanged;
	}
}
