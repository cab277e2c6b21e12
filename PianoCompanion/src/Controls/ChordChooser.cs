/*
 * Builds one of two views. AddChordChooser uses the private constructor to make a bar holding only
 * the details button, which it adds to the given parent. The public constructor stacks the filter,
 * the piano and a table of found chords in a 320-by-700 view. Assigning Chords swaps the list and
 * reloads that table, whose source reads the owner's list and raises SelectionChanged with the
 * tapped chord.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;

namespace PianoCompanion.Controls
{
	/// <summary>The bar under the chords list: "Chord details" opens the selected chord; it shows only while a chord is selected.
	/// Or, for the reverse lookup, the filter, the keyboard and the list of the chords found; a row tapped raises SelectionChanged.</summary>
	public sealed class ChordChooser
	{
		readonly UIButton _details = new UIButton ();

		public UIView View { get; } = new UIView ();

		List<Chord> _chords = new List<Chord> ();

		public UITableView ChordsTable { get; }

		public event EventHandler<NoteChangedEventArgs> SelectionChanged;

		ChordChooser ()
		{
		}

		public ChordChooser (ChordsFilter filter, VCPiano piano)
		{
			// The layout is fixed: filter from 0 to 32, piano from 32 to 212 (180 high), and table
			// from 212 to 700, so the table's height of 488 is 700 minus 212.
			View.Frame = new CGRect (0, 0, 320, 700);
			piano.Frame = new CGRect (0, 32, 320, 180);
			ChordsTable = new UITableView (new CGRect (0, 212, 320, 488)) { Source = new Source (this) };
			View.AddSubviews (filter, piano, ChordsTable);
		}

		public List<Chord> Chords {
			set {
				// The list is held by reference, not copied.
				_chords = value;
				ChordsTable.ReloadData ();
			}
		}

		public void ResetChords ()
		{
			Chords = new List<Chord> ();
		}

		public static ChordChooser AddChordChooser (Action showSelected, Action<Chord> showChord, UIView parent)
		{
			var chooser = new ChordChooser ();
			chooser._details.SetTitle ("Chord details", UIControlState.Normal);
			chooser._details.TouchUpInside += (s, e) => showSelected ();
			chooser.View.AddSubview (chooser._details);
			parent.AddSubview (chooser.View);
			return chooser;
		}

		public void SetHasChord (bool hasChord)
		{
			// Hides the whole view, not only the button.
			View.Hidden = !hasChord;
		}

		public void SetCanCompare (bool canCompare)
		{
		}
	
		sealed class Source : UITableViewSource
		{
			readonly ChordChooser _owner;

			public Source (ChordChooser owner)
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
				var cell = new UITableViewCell (UITableViewCellStyle.Subtitle, "found");
				cell.TextLabel.Text = chord.Name;
				cell.DetailTextLabel.Text = chord.NotesString;
				return cell;
			}

			public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
			{
				// The event args carry the chord at the tapped row. Nothing happens when no one
				// has subscribed.
				_owner.SelectionChanged?.Invoke (_owner, new NoteChangedEventArgs { Chord = _owner._chords [(int)indexPath.Row] });
			}
		}
	}
}
