/*
 * The chord progression split screen and the collection view that lists suggested chords. The
 * split view puts a ChordProgression on the left and, through DetailsViewController, a
 * TrackItemInfo on the right, and sets the primary column to 30% when rotating. ChordSuggester's
 * CollectionDataSource serves sections of ChordSection, fills reused cells from GetChordForPath,
 * and passes a tapped cell and its chord to the callback given to ListChords.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;

using PianoCompanion.Engine;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using System.Collections.Generic;

namespace PianoCompanion.Screens.ChordProgression
{
    public sealed class ChordProgressionSplitView : BaseSplitViewController 
    {
        private TrackItemInfo _rightSide;
        public TrackItemInfo DetailsViewController
        {
            set
            {
                _rightSide = value;
                // Assigning null, as RemoveChord does, clears the right side.
                RightViewController = value;
            }
        }

        public ChordProgressionSplitView() : base(false) {}

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            Title = "Chord Progressions";
            LeftViewController = new ChordProgression();
        }

        public override void WillAnimateRotation (UIInterfaceOrientation toInterfaceOrientation, double duration)
        {
            // The width fraction is set again on every rotation, before the base handling runs.
            ConfigureSplitPosition();
            base.WillAnimateRotation(toInterfaceOrientation, duration);
        }

        private void ConfigureSplitPosition()
        {
            this.PreferredPrimaryColumnWidthFraction = 0.3f;
        }

        protected override void Dispose(bool disposing)
        {
            _rightSide = null;
            base.Dispose(disposing);
        }
    }

    public sealed partial class ChordSuggester : BaseUICollectionView 
    {
        /// <summary>
        /// Reuse identifiers shared by all instances, created once by the static constructor.
        /// </summary>
        public static NSString ScaleCellId, HeaderId, HeaderEmptyId;

        static ChordSuggester()
        {
            ScaleCellId = new NSString("ScaleChordSuggestCell");
            HeaderId = new NSString("HeaderView");
            HeaderEmptyId = new NSString("HeaderEmpty");
        }
        public sealed class CollectionDataSource : UICollectionViewSource
        {
            private List<ChordSection> _chords;
            private System.Action<UICollectionViewCell, Chord> _viewTapped;
            private ChordSuggester _parent;
            private System.Action _searchFocus;

            public CollectionDataSource(ChordSuggester parent, List<ChordSection> chords, System.Action<UICollectionViewCell, Chord> viewTapped)
            {
                _parent = parent;
                _chords = chords;
                _viewTapped = viewTapped;
            }

            public override nint NumberOfSections(UICollectionView collectionView) => _chords.Count;

            public override nint GetItemsCount(UICollectionView collectionView, nint section) => _chords[(int)section].Chords.Count;

            public override UICollectionViewCell GetCell(UICollectionView collectionView, NSIndexPath indexPath)
            {
                // Cells are dequeued under CHORD_SUGGESTER_CELL and cast, so that identifier must
                // yield UICollectionViewCellEx cells.
                var cell = (UICollectionViewCellEx)collectionView.DequeueReusableCell(UICollectionViewCellEx.CHORD_SUGGESTER_CELL, indexPath);
                cell.Update(_parent.GetChordForPath(indexPath), _viewTapped);
                return cell;
            }

            public override UICollectionReusableView GetViewForSupplementaryElement(UICollectionView collectionView, NSString elementKind, NSIndexPath indexPath)
            {
                // A new header is made for every request, whatever the element kind, instead of
                // being dequeued.
                var header = new UICollectionViewHeader();
                header.Update(_chords[(int)indexPath.Section]);
                return header;
            }

            public override void ItemSelected (UICollectionView collectionView, NSIndexPath indexPath)
            {
                var chord = _parent.GetChordForPath(indexPath);

                var cell = _parent.CellForItem(indexPath);
                // The tap callback runs before the item is deselected with animation.
                _viewTapped(cell, chord);
                _parent.DeselectItem(indexPath, true);
            }

            protected override void Dispose(bool disposing)
            {
                _chords = null;
                _viewTapped = null;
                _searchFocus = null;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Fits four cells across the width, each 60 high. For example, a view 320 wide gives 80 ×
        /// 60 cells.
        /// </summary>
        public CGSize CellSize { get { return new CGSize(this.Frame.Width / 4, 60); } }

        public override CGRect Frame
        {
            set
            {
                base.Frame = value;
            }
        }

        public void ListChords(List<ChordSection> chords, Action<UICollectionViewCell, PianoCompanion.Engine.Services.Chord> viewTapped)
        {
            // Each call installs a new data source built on the given list and callback.
            this.Source = new CollectionDataSource(this, chords, viewTapped);
        }
    }
}
