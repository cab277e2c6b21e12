using System;
using UIKit;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens
{
	/// <summary>The rest of the custom chord dialog: its buttons, the name row and the checks before saving.</summary>
	public sealed partial class CustomChordsDialog
	{
		private readonly UIButton _addBtn = Button("Add");
		private readonly UIButton _saveBtn = Button("Save");
		private readonly UIButton _removeBtn = Button("Remove");

		static UIButton Button(string title)
		{
			var button = new UIButton();
			button.SetTitle(title, UIControlState.Normal);
			return button;
		}

		/// <summary>Shows the chord's name in the name row (empty for a new chord) and wires the buttons once.</summary>
		private void RefreshNameEntry()
		{
			if (_nameEntry == null)
				return;
			if (_chordIndex >= 0 && string.IsNullOrEmpty(_nameEntry.Value))
				_nameEntry.Value = _chord.Name;
			_nameEntry.Changed -= NameChanged;
			_nameEntry.Changed += NameChanged;
			_addBtn.TouchUpInside -= AddTouched;
			_addBtn.TouchUpInside += AddTouched;
			_saveBtn.TouchUpInside -= SaveTouched;
			_saveBtn.TouchUpInside += SaveTouched;
			_removeBtn.TouchUpInside -= RemoveTouched;
			_removeBtn.TouchUpInside += RemoveTouched;
		}

		private void AddTouched(object sender, EventArgs e) { Save(true); }

		private void SaveTouched(object sender, EventArgs e) { Save(false); }

		private void NameChanged(object sender, EventArgs e)
		{
			_wasChanged = true;
			OnChordChanged();
		}

		/// <summary>A chord needs a name and a root.</summary>
		private bool IsChordValid()
		{
			return _nameEntry != null && !string.IsNullOrWhiteSpace(_nameEntry.Value) && _rootSelector.Root != null;
		}

		private bool ActivateSaveBtn(IBadgable changed)
		{
			return changed != null && _rootSelector.Root != null;
		}

		private void Save(bool adding)
		{
			if (!IsChordValid())
			{
				TryShowWarning(_rootSelector.Root == null ? "A chord needs a root" : "A chord needs a name");
				return;
			}
			// A copy takes the name: the chord the service holds keeps its old one, by which the service finds it.
			_chord = _chord.Transformed(_chord.Root, default(ChordService.Alts));
			_chord.setShortName(_nameEntry.Value.Trim());
			_chord.IsCustom = true;
			if (adding)
				Add(_chord);
			else
				Update(_chord);
		}
	}
}
