/*
 * A collection view controller that shows the chords of the selected pattern's track, one cell
 * each, in a single section. Cell size comes from the view width less the root element's panel
 * width, and from about half the collection height, so two rows fit; it is worked out on load and
 * again on rotation. Refresh reloads from the pattern selected in
 * MainController.Instance.ApplicationRootElement and selects the track's position. The delegate
 * moves the track's position and tells the owner on a tap, and the data source reads the track's
 * items and passes reorders to it.
 */
using System;
using System.Drawing;

using CoreGraphics;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class ChordProgression : BaseUIViewController
	{
		public sealed partial class ChordProgressionList : BaseCollectionViewController
		{
			/// <summary>
			/// Switches NaturalInterfaceOrientation to LandscapeRight or Portrait while sizing,
			/// then restores the earlier value. With a 1024-point width and a 300-point panel,
			/// cells are 723 points wide.
			/// </summary>
			void SetCellSize()
			{
				var orientation = this.NaturalInterfaceOrientation;
				if (this.InterfaceOrientation.IsLandscape()) {
					this.NaturalInterfaceOrientation = UIInterfaceOrientation.LandscapeRight;
				} else {
					this.NaturalInterfaceOrientation = UIInterfaceOrientation.Portrait;

				}
				((UICollectionViewFlowLayout)this.CollectionView.CollectionViewLayout).ItemSize = new CGSize(
					this.View.Frame.Width - PianoCompanion.MainController.Instance.ApplicationRootElement.PanelWidth - 1,
					(PianoCompanion.MainController.Instance.ApplicationRootElement.CollectionHeight + 1) / 2 - 1
				);

				this.NaturalInterfaceOrientation = orientation;
			}


			/// <summary>
			/// Resizes only while the root element has a chord progression. Unlike SetCellSize, it
			/// leaves NaturalInterfaceOrientation set to the target orientation.
			/// </summary>
			public override void WillAnimateRotation(UIInterfaceOrientation toInterfaceOrientation, double duration)
			{
				base.WillAnimateRotation(toInterfaceOrientation, duration);
				if (PianoCompanion.MainController.Instance.ApplicationRootElement.ChordProgression != null)
				{
					if (toInterfaceOrientation.IsLandscape()) {
						this.NaturalInterfaceOrientation = UIInterfaceOrientation.LandscapeRight;
					} else {
						this.NaturalInterfaceOrientation = UIInterfaceOrientation.Portrait;

					}


					((UICollectionViewFlowLayout)this.CollectionView.CollectionViewLayout).ItemSize = new CGSize(
						this.View.Frame.Width - PianoCompanion.MainController.Instance.ApplicationRootElement.PanelWidth - 1,
						(PianoCompanion.MainController.Instance.ApplicationRootElement.CollectionHeight + 1) / 2 - 1
					);

					this.NaturalInterfaceOrientation = toInterfaceOrientation;


				}
			}
			/// <summary>
			/// An index at or past the item count of section 0 selects nothing; otherwise the item
			/// is selected with animation and centred vertically.
			/// </summary>
			public void SafeSelectRow(int index)
			{
				if (index < this.CollectionView.NumberOfItemsInSection(0))
				{
					NSIndexPath indexPath = NSIndexPath.FromItemSection(index, 0);
					this.CollectionView.SelectItem(indexPath, true, UICollectionViewScrollPosition.CenteredVertically);
				}
			}

			/// <summary>
			/// Does nothing when no pattern is selected; otherwise takes that pattern's track,
			/// reloads, and selects the track's current index.
			/// </summary>
			public void Refresh()
			{

				if (PianoCompanion.MainController.Instance.ApplicationRootElement.Patterns.SelectedElement != null)
				{
					Track = PianoCompanion.MainController.Instance.ApplicationRootElement.Patterns.SelectedElement.Track;

					this.CollectionView.ReloadData();
					this.SafeSelectRow(Track.Position.Index);
				}
			}

			public override void ViewDidLoad()
			{
				SetCellSize();

				base.ViewDidLoad();


				// Registers the ChordSuggester cell type on this collection view as well.
				this.CollectionView.RegisterClassForCell(typeof(ChordSuggester.UICollectionViewCellEx), ChordSuggester.UICollectionViewCellEx.CHORD_SUGGESTER_CELL);

				// A background panel turned a quarter turn counter-clockwise by the -π/2 rotation.
				this.CollectionView.BackgroundView = new UIView(new RectangleF(-150, -290.0f, 120, 350))
				{
					BackgroundColor = StaticResources.Controls.BackgroundControlColor,
					Transform = CGAffineTransform.MakeRotation(-(float)Math.PI / 2.0f)
				};
				this.CollectionView.Layer.BorderColor = StaticResources.Controls.BackgroundControlColor.CGColor;
				this.CollectionView.Layer.BorderWidth = 5.0f;


				// Lets sublayers draw outside the view's bounds.
				this.CollectionView.Layer.MasksToBounds = false;

				this.CollectionView.ShowsVerticalScrollIndicator = false;
				this.CollectionView.ShowsHorizontalScrollIndicator = false;

				this.CollectionView.BackgroundColor = StaticResources.Controls.BackgroundControlColor;
				if (PianoCompanion.MainController.Instance.ApplicationRootElement.Patterns.SelectedElement != null)
					Track = PianoCompanion.MainController.Instance.ApplicationRootElement.Patterns.SelectedElement.Track;
				// The delegate's constructor registers TrackCollectionCell on this view through
				// its CollectionView setter, so TRACK_CELL can be dequeued.
				this.CollectionView.Delegate = new TrackCollectionDelegate(this, this.CollectionView);
			}
			protected override void Dispose(bool disposing)
			{
				// Gradient layers are removed only when the iOS 11 check holds.
				if (Zendelix.Helper.Compatibility.IsOS11)
					this.CollectionView.RemoveGradientLayers();
				base.Dispose(disposing);
			}
		}
	}
	public partial class ChordProgression : BaseUIViewController
	{

		public sealed partial class ChordProgressionList : BaseCollectionViewController
		{
			/// <summary>
			/// Data source over one track: the item count is track.Count, each cell shows the item
			/// at its index, and the section number is ignored.
			/// </summary>
			public sealed class TrackCollectionSource : UICollectionViewDataSource
			{
				public TrackCollectionSource(ChordProgressionList controller, Track track)
				{
					this.controller = controller;
					this.track = track;
				}
				private ChordProgressionList controller;
				private Track track;

				public override nint GetItemsCount(UICollectionView collectionView, nint section)
				{
					return track.Count;
				}

				public override UICollectionViewCell GetCell(UICollectionView collectionView, NSIndexPath indexPath)
				{
					var cell = (TrackCollectionCell)collectionView.DequeueReusableCell(TrackCollectionCell.TRACK_CELL, indexPath);
					cell.Update(track.Items[(int)indexPath.Item]);
					return cell;
				}

				public override void MoveItem(UICollectionView collectionView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath)
				{
					// Forwards a drag to the track so that its order follows the cells.
					track.MoveChordProgressionItem(sourceIndexPath.Row, destinationIndexPath.Row);
				}
			}

			public sealed class TrackCollectionDelegate : UICollectionViewDelegate
			{
				public TrackCollectionDelegate(ChordProgressionList controller, UICollectionView collectionView)
				{
					this.controller = controller;
					this.CollectionView = collectionView;
				}
				private ChordProgressionList controller;

				/// <summary>
				/// Write-only; setting it registers the cell type and stores nothing.
				/// </summary>
				public UICollectionView CollectionView
				{
					set
					{
						value.RegisterClassForCell(typeof(TrackCollectionCell), TrackCollectionCell.TRACK_CELL);
					}
				}
				/// <summary>
				/// Empty overrides, so actions and deselection have no effect here.
				/// </summary>
				public override void PerformAction(UICollectionView collectionView, ObjCRuntime.Selector action, NSIndexPath indexPath, NSObject sender)
				{
				}
				public override void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath)
				{
					// The track position moves first, then the owner is told the tapped row.
					controller.Manager.Track.MoveTo(indexPath.Row);
					controller._owner.ItemTapped((int)indexPath.Row);
				}

				public override void ItemDeselected(UICollectionView collectionView, NSIndexPath indexPath)
				{
				}
			}

		}
	}
}
