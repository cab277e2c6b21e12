/*
 * Shows a scale's chords in a table cell and opens a tapped chord on a screen of its own. GetCell
 * makes the cell, stores a chord-opening delegate in a field and gives the cell only a weak
 * reference to it. That field is what keeps the delegate alive while the cell holds it. The nested
 * cell keeps one ScaleChords view in its content view.
 */
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls {
    /// <summary>A table row showing the triads built on a scale's degrees.</summary>
    public sealed partial class ScaleChordsElement {
        readonly Scale _scale;

        public ScaleChordsElement (Scale scale) {
            _scale = scale;
        }

        /// <summary>
        /// Holds the delegate strongly, because the cell gets it only through a WeakReference. Each
        /// GetCell call replaces it with one bound to that call's table view.
        /// </summary>
        System.Action<Chord> _chordSelected;

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = new UITableViewCellEx { Parent = this };
            _chordSelected = chord => OpenChord (tv, chord);
            UpdateCell (cell);
            return cell;
        }

        void UpdateCell (UITableViewCellEx cell) {
            cell.Update (_scale, new System.WeakReference<System.Action<Chord>> (_chordSelected), null, false);
        }

        /// <summary>Opens a chord of the scale in the chord details, in a split view of their own over the scale's.</summary>
        void OpenChord (UITableView tv, Chord chord) {
            var split = new PianoCompanion.Screens.ScaleChordsSplitView { Chord = chord, Title = chord.Name };
            var info = new PianoCompanion.Screens.ChordInfo (split);
            split.DetailsViewController = info;
            tv.GetActiveController ().NavigationController.PushViewController (split, true);
            info.ShowChordInfo (chord, false);
        }

        /// <summary>
        /// Every subview is stretched to fill the content view's bounds.
        /// </summary>
        void LayoutSubviews (UIView content) {
            foreach (var view in content.Subviews)
                view.Frame = content.Bounds;
        }

        public sealed partial class UITableViewCellEx {
            internal ScaleChordsElement Parent;
            ScaleChords _chords;

            void UpdateCells (ScaleChords chords) {
                // On the first call _chords is null. Later calls take the old view out first, so
                // the content view holds only the latest ScaleChords.
                if (_chords != null)
                    _chords.RemoveFromSuperview ();
                ContentView.AddSubview (_chords = chords);
            }
        }
    }
}
