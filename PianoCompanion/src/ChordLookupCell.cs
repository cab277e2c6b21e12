/*
 * Table cell that shows a chord or scale name, optional interval text and a details line, and
 * forwards mark taps to a callback supplied by the caller. Each Bind overload works out the
 * strings for its item and stores the mark callback. It then calls SetChordNameText,
 * SetDetailsText where it has details, and UpdateLayout. The chord BindReverse overload only picks
 * a different details string and hands off to Bind. MarkTouched invokes the stored callback with
 * the cell's indexPath field.
 */
using System;
using UIKit;
using PianoCompanion.Engine.Services;
using Zendelix;
using Zendelix.Controls;
using static PianoCompanion.TrakItemCell;
using Foundation;
using PianoCompanion.Engine.Sequencer;
#pragma warning disable 1591

namespace PianoCompanion
{
	using System.Runtime.CompilerServices;

	public sealed partial class ChordLookupCell : UITableViewCell
    {
        /// <summary>
        /// Exported under the Objective-C selector Add:, so the runtime can call it by that name,
        /// as UIMenuController does for menu actions; the four exports below work the same way.
        /// </summary>
        [Export("Add:")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(UIMenuController sender)
        {
        }

        [Export("Delete:")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete(UIMenuController sender)
        {
        }

        [Export("MoveUp:")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveUp(UIMenuController sender)
        {
        }

        [Export("Copy:")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Copy(UIMenuController sender)
        {
        }

        [Export("MoveDown:")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveDown(UIMenuController sender)
        {
        }

        /// <summary>
        /// Index path that MarkTouched hands to the mark callback.
        /// </summary>
        NSIndexPath indexPath;

        Action<NSIndexPath> AccessoryButtonTouched
        {
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Init(MenuItemType chordDisplayType, bool isEditable = false, ChordLookupCellMarkMode markMode = ChordLookupCellMarkMode.None, Action<NSIndexPath> markTouched = null)
        {
            AccessoryButtonTouched = markTouched;
        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to a control event; with no
        /// callback stored, a tap does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void MarkTouched(object sender, EventArgs e)
        {
            if (AccessoryButtonTouched != null)
                AccessoryButtonTouched(indexPath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetChordNameText(string chordName, bool hasIntervals = false, string strIntervals = null)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetDetailsText(string text)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind(Chord chord, UITableView tableView, string info = null, string strIntervals = null, bool CanMark = false, ChordLookupCellMarkMode markMode = ChordLookupCellMarkMode.None, Action<NSIndexPath> markAction = null)
        {
            // extended chords only
            var extendedChord = chord.IsExtended ? chord : null;

            // Without caller info, a plain chord shows its provider's GetDisplayName and an
            // extended chord its provider's GetChordProviderName.
            if (info == null)
                info = (extendedChord == null) ? chord.Provider.GetDisplayName(chord) : extendedChord.Provider.GetChordProviderName(extendedChord);

            // For extended chords the chord's own IntervalsString replaces any strIntervals passed
            // in, including the null that BindReverse passes.
            if (extendedChord != null)
                strIntervals = extendedChord.IntervalsString;

            AccessoryButtonTouched = markAction;
            // Intervals are shown only when strIntervals is non-null, so a plain chord bound
            // without strIntervals shows the name alone.
            SetChordNameText(chord.Name, strIntervals != null, strIntervals);
            SetDetailsText(info);
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindReverse(Chord chord, UITableView tableView, bool CanMark = false, ChordLookupCellMarkMode markMode = ChordLookupCellMarkMode.None, Action<NSIndexPath> markAction = null)
        {
            var extendedChord = chord.IsExtended ? chord : null;
            // A plain chord is described by GetReverseName here; passing info on to Bind keeps
            // Bind from computing its own details string.
            var info = (extendedChord == null) ? chord.Provider.GetReverseName(chord) : extendedChord.Provider.GetChordProviderName(extendedChord);

            Bind(chord, tableView, info, null, CanMark, markMode, markAction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind(Scale scale, UITableView tableView, Action<NSIndexPath> markAction = null)
        {
            var strIntervals = default(string);

            // FormulaAsInts is joined with single spaces, e.g. 1, 3, 5 becomes "1 3 5".
            if (scale != null)
                strIntervals = string.Join(" ", scale.FormulaAsInts);

            // This overload does not call SetDetailsText, so it sets only the name line.
            AccessoryButtonTouched = markAction;
            SetChordNameText(scale.GetScaleName(), strIntervals != null, strIntervals);
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindReverse(Scale scale, UITableView tableView, Action<NSIndexPath> markAction = null)
        {
            AccessoryButtonTouched = markAction;
            // Name without intervals; the details line takes the text from FillChordsDescription.
            SetChordNameText(scale.GetScaleName());
            SetDetailsText(scale.FillChordsDescription());
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind(Library library, LibraryItem item, UITableView tableView, Action<NSIndexPath> action = null)
        {
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Bind(Screens.ChordProgression.ChordProgression progression, UITableView tableView, TrackItem trackItem)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void LayoutSubviews()
        {
            // Base layout runs first, so the positions UpdateLayout applies are not overwritten by
            // UIKit's default layout of the cell.
            base.LayoutSubviews();
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateLayout()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
