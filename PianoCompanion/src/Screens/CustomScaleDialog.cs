/*
 * Edits one scale's root, type and octave, plus a name entry and a category section. Each change
 * builds a new `Scale` from the selectors and reports it to the owner through `ScaleSaved` and
 * `ScaleRemoved`. `_scaleIndex` is -1 for a new scale, which shows the add button; otherwise
 * remove shows, and save shows once edited. Setting `Scale` after load rebuilds the section list,
 * so the octave section's position depends on the scale's `SectionName`. `ScaleChange` reads the
 * octave value through `_root[1]`, which is where the octave section sits after `ViewDidLoad`.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using UIKit;
using PianoCompanion.Controls;
using PianoCompanion.Engine;

namespace PianoCompanion.Screens
{
	public sealed partial class CustomScaleDialog : BaseDialogViewController
	{
		/// <summary>
		/// Must be set before a save happens, since `OnScaleSaved` invokes it directly.
		/// </summary>
		public Action<Scale> ScaleSaved { set; private get; }

		public Action ScaleRemoved { set; private get; }
		/// <summary>
		/// Before load, or while any control is still unbuilt, only the value is stored. After load
		/// the sections are rebuilt around a fresh octave section.
		/// </summary>
		public Scale Scale { set {
				_scale = value;
				if (this.ViewIfLoaded == null) {
					_wasChanged = false;
					return;
				}
				if (_rootSelector == null || _typeSelector == null || _octaveSelector == default(Section) || _sectionName == default(Section) || _nameEntry == default(EntryElement))
					return;
				_rootSelector.Root = _scale.Root;
				_typeSelector.Type = _scale.Type;

				// A new octave section with radios for octaves 1 to 4, followed by `_toNone`.
				Section curOctave = new Section(Textes.OctaveNumber);
				curOctave.AddAll(from oct in Enumerable.Range(1, 4)
					                 select (Element)new RadioElement("{0}".F(oct), Textes.OctaveNumber) { Value = oct });
				curOctave.AddAll(_toNone);
				curOctave.SelectSections = true;
				// Each kept section's elements move into a new `Section`. The first `ToArray`
				// snapshots the filtered sections, and the second makes all copies exist before
				// `_root.Clear()` empties the source.
				var allSects = _root.Where(section => section != _sectionName).ToArray().Select(section => {
					var lsect = new Section(section.Caption);
					lsect.AllowEmptySectionsAfterDeletion = section.AllowEmptySectionsAfterDeletion;
					lsect.AddAll(section.Elements);
					return lsect;
				}).ToArray();
				_root.Clear();
				_root.Add(allSects);
				// Placement examples: with no section name, the octave section goes first. If the
				// name matches a copied caption, it goes at index 1. An unknown name adds an empty
				// section with that caption, then the octave section at the end.
				if (_scale.SectionName != null) {
					if (!allSects.Any(section => section.Caption == _scale.SectionName)) {
						var cSect = new Section(_scale.SectionName);
						_root.Add(cSect);
						_root.Add(curOctave);
					} else {
						_root.Insert(1, curOctave);
					}
				} else {
					_root.Insert(0, curOctave);
				}
				// `_sectionName` is added as entry 1 of whichever section now comes first.
				_root[0].Insert(1, _sectionName);
				RefreshNameEntry();
				InitNavBarButtons();
				_wasChanged = false;
			} }
		public CustomScaleDialog(Scale currentScale = null, string name = null): base(UITableViewStyle.Grouped, null, false) {
			// With no scale given, a major scale with root 1 is edited as a new one. An existing
			// scale's `Id` becomes `_scaleIndex`; `name` is not read.
			_scale = currentScale ?? new Scale(1, Sonorous.Theory.ScaleType.Major);
			_scaleIndex = currentScale == null ? -1 : currentScale.Id;
		}

		/// <summary>
		/// Same button rules as the chord dialog. Right bar items are enabled only while
		/// `IsScaleValid()` holds, and the array is reassigned so the enabled states are taken up.
		/// </summary>
		private void InitNavBarButtons() {
			_removeBtn.Hidden = _scaleIndex == -1;
			_addBtn.Hidden = _scaleIndex >= 0;
			_saveBtn.Hidden = _scaleIndex == -1 || !_wasChanged;
			NavigationItem.RightBarButtonItems.DoIfNotNull(items => items.ForEach(item => item.Enabled = IsScaleValid()));
			NavigationItem.RightBarButtonItems = NavigationItem.RightBarButtonItems;
		}

		private void RemoveTouched(object sender, EventArgs e) {
			Remove();
		}

		/// <summary>
		/// Captures the first section's count, then inserts a blank row before its last row 50 ms
		/// later on the main thread.
		/// </summary>
		private void Add(Scale scale) {
			var count = _root[0].Count;
			OnScaleSaved(scale);
			OnScaleChanged();
			TryShowWarning(Textes.SuccessfullyAdded);
			var element = new StringElement(String.Empty);
			Task.Delay(50).ContinueWith((t) => this.BeginInvokeOnMainThread(() => {
				_root[0].Elements.Insert(count - 1, element);
			}));
		}
		private void Update(Scale scale) {
			OnScaleSaved(scale);
			OnScaleChanged();
			TryShowWarning(Textes.SuccessfullyUpdated);
		}
		private void Remove() {
			OnScaleRemoved();
			TryShowWarning(Textes.SuccessfullyRemoved);
		}

		private void OnScaleSaved(Scale scale) {
			ScaleSaved(scale);
		}

		private void OnScaleRemoved(){
            ScaleRemoved();
		}

		public override void ViewDidLoad() {
			base.ViewDidLoad();
			navItem.Title = "Scales";
			EnableSearch = false;
			_rootSelector = new RootSelectorElement(_scale.Root) {

			};
			_rootSelector.Changed += ScaleChange;
			_typeSelector = new ScaleTypeSelectorElement(_scale.Type) {

			};
			_typeSelector.Changed += ScaleChange;
			// Four radios for octaves 1 to 4 plus `_toNone`. The radio whose value equals the
			// scale's `OctaveInc` starts selected.
			_octaveSelector = new Section(Textes.OctaveNumber);
			_octaveSelector.AddAll(from oct in Enumerable.Range(1, 4)
									 select (Element)new RadioElement("{0}".F(oct), Textes.OctaveNumber) { Value = oct } );
			_octaveSelector.AddAll(_toNone);
			_octaveSelector.SelectSections = true;
			foreach (var octave in _octaveSelector.Elements.OfType<RadioElement>()) {
				octave.Selected = octave.Value == _scale.OctaveInc;
				// An octave tap goes through `ScaleChange` with the root selector as sender, just
				// like a root edit.
				octave.Tapped += (s, e) => ScaleChange(_rootSelector, e);
			}

			_sectionName = new Section(Textes.Category);
			_nameEntry = new EntryElement(Textes.NotSpecified, String.Empty, "Name", false, true)
			{
				ForceSetText = Textes.NotSpecified,
			};
			// Layout after load: 0 is the category section with the name entry, 1 the octave
			// section, 2 the tonality section, 3 the type section.
			_root = new RootElement(String.Empty) {
				new Section(Textes.Category) {
					_nameEntry
				},
				new[] { _octaveSelector },
				new Section(Textes.Tonality) {
					_rootSelector
				},
				new Section(Textes.Type) {
					_typeSelector
				}
			};
			Root = _root;
			_nameEntry.SetFocus (true);
			this.Style = UITableViewStyle.Grouped;
			RefreshNameEntry();
			View.AddSubviews(_addBtn, _saveBtn, _removeBtn);
			// One pass through the edit path. A valid starting scale is rebuilt from the controls
			// and marked changed.
			ScaleChange (this, new EventArgs ());
		}

		private void ScaleChange(object sender, EventArgs e) {
			if (ActivateSaveBtn(sender as IBadgable)) {
				// Only the first fingering of the old scale is carried over to the new one.
				var fingering = _scale.Fingerings == null ? null : _scale.Fingerings.FirstOrDefault();
				// The octave is found by position. The selected radio (or `_toNone` if none) gives
				// an index in `_octaveSelector`, and the element at that index in `_root[1]`
				// supplies the value. For example, octave 3 selected gives index 2 and value 3.
				_scale = new Scale (_rootSelector.Root, _typeSelector.Type, ((RadioElement)_root[1].Elements [_octaveSelector.Elements.IndexOf(_octaveSelector.Elements.OfType<RadioElement>().FirstOrDefault(octave => octave.Selected) ?? _toNone)]).Value);
				_scale.Fingerings = fingering == null ? null :  new [] { fingering };
				_wasChanged = true;
			}
			OnScaleChanged();
		}

		private void OnScaleChanged() {
			InitNavBarButtons ();
		}

		private void TryShowWarning(string text, bool longDelay = false) {
			ShowWarning(text, longDelay ? Warning.StringLength.Long : Warning.StringLength.Short);
		}

		private void CancelWarning() {
			CancelOperation(true);
		}

		protected override void Dispose(bool disposing) {
			CancelWarning();
			RefreshNameEntry();
			base.Dispose(disposing);
		}

		private RootSelectorElement _rootSelector;
		private ScaleTypeSelectorElement _typeSelector;
		private Section _octaveSelector;
		private Section _sectionName;
		private EntryElement _nameEntry;
		private Scale _scale;
		private int _scaleIndex;
		private RootElement _root;
		private bool _wasChanged;
	}
}
