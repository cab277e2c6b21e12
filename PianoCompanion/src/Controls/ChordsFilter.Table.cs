/*
 * Keeps the table's chord list in _chords and the selected row in _selected, where -1 means none.
 * The table constructor puts the filter in a 32-point strip just above the table, takes the mode
 * and root from the settings, becomes the table's source, and sets _refreshNeeded to
 * RefreshAndNotify. Refresh rebuilds the list from ChordService for the root and mode and keeps
 * the selection by chord name. Select stores the row, reloads and, for a real row, calls the
 * owner's callback. The standalone constructor instead reports mode changes through
 * ChordsFilterChanged.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using Zendelix.Services;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// The filter over a chords table: the table lists the catalogue chords of the root for the filter mode,
	/// both kept in the settings. A row tapped becomes the selected chord and the owner's callback runs.
	/// </summary>
	public sealed partial class ChordsFilter
	{
		UITableView _table;
		Action _selectionChanged;
		List<Chord> _chords = new List<Chord> ();
		int _selected = -1;
		Semitone _root;

		/// <summary>
		/// For a table at y 100, the filter's frame starts at y 68, with height 32 and the table's
		/// width.
		/// </summary>
		public ChordsFilter (UITableView table, Action selectionChanged) : this (new CGRect (table.Frame.X, table.Frame.Y - 32, table.Frame.Width, 32), null)
		{
			_table = table;
			_selectionChanged = selectionChanged;
			_refreshNeeded = RefreshAndNotify;
			var settings = MainServices.mainServices.Settings;
			_filterMode = (ChordsFilterMode)settings.ChordsFilterMode;
			// The segment is the mode's index in CHORDS_FILTER_MODES. A mode missing from that
			// list gives -1, which selects no segment.
			_chordsFilter.SelectedSegment = Array.IndexOf (RuntimeStringDictionary.CHORDS_FILTER_MODES, _filterMode);
			_root = settings.LastRootSemitoneForChords;
			table.Source = new Source (this);
			table.Superview?.AddSubview (this);
		}

		/// <summary>A filter alone, over a list its owner fills: a change of mode raises ChordsFilterChanged.</summary>
		public ChordsFilter () : this (new CGRect (0, 0, 320, 32), null)
		{
			_refreshNeeded = () => ChordsFilterChanged?.Invoke ();
			_filterMode = (ChordsFilterMode)MainServices.mainServices.Settings.ChordsFilterMode;
			_chordsFilter.SelectedSegment = Array.IndexOf (RuntimeStringDictionary.CHORDS_FILTER_MODES, _filterMode);
		}

		public event Action ChordsFilterChanged;

		static ChordService ChordService {
			get { return Container.Instance.Get<ChordService> (); }
		}

		public bool SelectMode { set { } }

		public Semitone RootNote {
			get { return _root; }
			set {
				_root = value;
				MainServices.mainServices.Settings.LastRootSemitoneForChords = value;
				// The selection is cleared before Refresh, so no chord carries over from the old
				// root.
				_selected = -1;
				Refresh ();
			}
		}

		public Chord AutoSelectedChord {
			set { OpenChordDetails (value); }
		}

		public void ShowAllChords ()
		{
			_chords = ChordService.GetChords ((int)_root, _filterMode);
		}

		public void Refresh ()
		{
			var selected = GetSelectedChord ();
			ShowAllChords ();
			// The old selection is matched by Name. If it moves from row 3 to row 1 in the new
			// list, _selected becomes 1; if it is absent, -1.
			_selected = selected == null ? -1 : _chords.FindIndex (c => c.Name == selected.Name);
			_table?.ReloadData ();
		}

		public void RefreshAndNotify ()
		{
			Refresh ();
			// With no selection, the first row is chosen and the owner is told. An empty list
			// gives Select(-1), which tells no one.
			Select (_selected < 0 && _chords.Count > 0 ? 0 : _selected);
		}

		public Chord GetSelectedChord ()
		{
			// Any index out of range gives null, including -1 and a stale index left after the
			// list shrank.
			return _selected >= 0 && _selected < _chords.Count ? _chords [_selected] : null;
		}

		public bool HasSelectedChord ()
		{
			return GetSelectedChord () != null;
		}

		public NSIndexPath GetSelectedIndexPath ()
		{
			return HasSelectedChord () ? NSIndexPath.FromRowSection (_selected, 0) : null;
		}

		public int GetItemsCount ()
		{
			return _chords.Count;
		}

		public void SelectChord (int id)
		{
			// Matched by Id, not by name. An unknown id selects nothing and raises no callback.
			Select (_chords.FindIndex (c => c.Id == id));
		}

		public void SelectFirstRow ()
		{
			Select (_chords.Count > 0 ? 0 : -1);
		}

		/// <summary>Marks the chord selected when the list holds it, without telling the owner.</summary>
		public void OpenChordDetails (Chord chord)
		{
			_selected = chord == null ? -1 : _chords.FindIndex (c => c.Name == chord.Name);
			_table?.ReloadData ();
		}

		void Select (int row)
		{
			_selected = row;
			_table?.ReloadData ();
			if (row >= 0)
				_selectionChanged?.Invoke ();
		}

		sealed class Source : UITableViewSource
		{
			readonly ChordsFilter _owner;

			public Source (ChordsFilter owner)
			{
				_owner = owner;
			}

			public override nint RowsInSection (UITableView tableview, nint section)
			{
				return _owner._chords.Count;
			}

			public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
			{
				var chord = _owner._chords [(int)indexPath.Row];
				var cell = new UITableViewCell (UITableViewCellStyle.Subtitle, "chord");
				// The selected row gets a check mark, and chords that HasOrCanBuy rejects get a
				// lock.
				cell.TextLabel.Text = chord.Name + (indexPath.Row == _owner._selected ? " ✓" : "");
				cell.DetailTextLabel.Text = chord.NotesString + (ChordService.HasOrCanBuy (chord) ? "" : " 🔒");
				return cell;
			}

			public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
			{
				_owner.Select ((int)indexPath.Row);
			}
		}
	}
}
