/*
 * Adds the buttons, the name-row wiring and the save checks to the custom scale dialog.
 * RefreshNameEntry attaches the handlers. Both the Add and Save buttons go through Save, which
 * checks the name, writes it into _scale, and then calls Add or Update. Edits to the name set
 * _wasChanged and call OnScaleChanged.
 */
using System;
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Controls;

namespace PianoCompanion.Screens
{
	/// <summary>The rest of the custom scale dialog: its buttons, the name row and the checks before saving.</summary>
	public sealed partial class CustomScaleDialog
	{
		private readonly RadioElement _toNone = new RadioElement(Textes.None, Textes.OctaveNumber) { Value = 0, Selected = true };
		private readonly UIButton _addBtn = Button("Add");
		private readonly UIButton _saveBtn = Button("Save");
		private readonly UIButton _removeBtn = Button("Remove");

		static UIButton Button(string title)
		{
			var button = new UIButton();
			button.SetTitle(title, UIControlState.Normal);
			return button;
		}

		private void AddTouched(object sender, EventArgs e)
		{
			Save(true);
		}

		private void SaveTouched(object sender, EventArgs e)
		{
			Save(false);
		}

		/// <summary>Shows the scale's name in the name row (empty for a new scale) and follows its edits.</summary>
		private void RefreshNameEntry()
		{
			if (_nameEntry == null)
				return;
			// A _scaleIndex of 0 or more means an existing scale is being edited. Its name is
			// filled in only while the row is empty, so a refresh does not overwrite typing.
			if (_scaleIndex >= 0 && string.IsNullOrEmpty(_nameEntry.Value))
				_nameEntry.Value = _scale.Name;
			// Removing each handler before adding it keeps exactly one subscription, however often
			// this method runs.
			_nameEntry.Changed -= NameChanged;
			_nameEntry.Changed += NameChanged;
			_addBtn.TouchUpInside -= AddTouched;
			_addBtn.TouchUpInside += AddTouched;
			_saveBtn.TouchUpInside -= SaveTouched;
			_saveBtn.TouchUpInside += SaveTouched;
			_removeBtn.TouchUpInside -= RemoveTouched;
			_removeBtn.TouchUpInside += RemoveTouched;
		}

		private void NameChanged(object sender, EventArgs e)
		{
			_wasChanged = true;
			OnScaleChanged();
		}

		/// <summary>A scale needs a name.</summary>
		private bool IsScaleValid()
		{
			return _nameEntry != null && !string.IsNullOrWhiteSpace(_nameEntry.Value);
		}

		private bool ActivateSaveBtn(IBadgable changed)
		{
			// Unlike the chord dialog, saving needs no root: any change enables the button.
			return changed != null;
		}

		private void Save(bool adding)
		{
			if (!IsScaleValid())
			{
				TryShowWarning("A scale needs a name");
				return;
			}
			// The name is trimmed first, so "  Blues " is stored as "Blues".
			_scale.setName(_nameEntry.Value.Trim());
			_scale.IsCustom = true;
			if (adding)
				Add(_scale);
			else
			{
				// Only on update does the edited scale get _scaleIndex as its Id before going to
				// Update.
				_scale.Id = _scaleIndex;
				Update(_scale);
			}
		}
	}
}
