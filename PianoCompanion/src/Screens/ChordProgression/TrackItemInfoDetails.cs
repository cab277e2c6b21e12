/*
 * A dialog that edits one track item. Its first section holds a staff for the item's scale and
 * chord, above accidental segments. The second holds note length and note count steppers, which
 * write to the item and mark it dirty. The third opens the scale chooser or a common-chords list.
 * TrackItem must be set before the view loads. Chords picked from the common chords or the chart
 * go to trackItemInfo.ReplaceChord, and the item's type-change event re-presents or dismisses the
 * popover.
 */
using System;
using System.Linq;

using CoreGraphics;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
using System.Collections.Generic;
using System.Threading.Tasks;
using PianoCompanion.Screens.MusicSheet;

namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>An item's details: its staff, note length and count, how its chord is spelled, its scale and the common chords of a scale.</summary>
	public sealed partial class TrackItemInfoDetails : BaseDialogViewController
	{
		#region Nested Types
		/// <summary>The accidental the item's chord is spelled with, as segments; the section's caption says the chosen one.</summary>
		public sealed partial class SegmentedElement : Element
		{
			readonly Section section;
			readonly UISegmentedControl segment = new UISegmentedControl();

			public SegmentedElement(Section section, TrackItem trackItem) : base(null)
			{
				this.section = section;
				TrackItem = trackItem;
				// One segment for each ChordAccidentalChangeEnum value, in Enum.GetValues order.
				UpdateSegments();
				segment.ValueChanged += SegmentChanged;
			}

			public override UITableViewCell GetCell(UITableView tv)
			{
				// Segment index and enum value are used interchangeably, which holds when the
				// values run 0, 1, 2… in order.
				segment.SelectedSegment = (int)TrackItem.ChordAccidentalChange;
				// A new cell each time; its owner reference lets its layout size the segment.
				var cell = new UITableViewCellEx { owner = this };
				cell.AddSubview(segment);
				return cell;
			}

			public TrackItem TrackItem
			{
				set;
				get;
			}
			void InitializeSection()
			{
				section.Caption = TrackItem.ChordAccidentalChange.ToText();
			}
			// The staff shows the chord as the accidental spells it.
			void SegmentChanged(object sender, EventArgs e)
			{
				TrackItem.ChordAccidentalChange = (ChordAccidentalChangeEnum)(int)segment.SelectedSegment;
				section.Caption = TrackItem.ChordAccidentalChange.ToText();
				// The new chord is set on each staff in the section; the reload then builds fresh
				// staff cells.
				foreach (var staff in section.Elements.OfType<StaffElement>())
					staff.Chord = TrackItem.Item.Chord;
				GetContainerTableView()?.ReloadData();
			}
			void UpdateSegments()
			{
				section.Caption = TrackItem.ChordAccidentalChange.ToText();
				segment.RemoveAllSegments();
				var chordAccidentalChanges = Enum.GetValues(typeof(ChordAccidentalChangeEnum))
						  .Cast<ChordAccidentalChangeEnum>().ToList();

				for (var i = 0; i < chordAccidentalChanges.Count; i++)
				{
					segment.InsertSegment(chordAccidentalChanges[i].ToText(), i, false);
				}
			}
			public void LayoutSubviews(UIView view)
			{
				var frame = view.Frame;
				// The segment fills the cell, less 10 points on each side.
				segment.Frame = new CGRect(10, 10, frame.Width - 20, frame.Height - 20);
			}

			#region NativeClass
			sealed class UITableViewCellEx : UITableViewCell
			{
				internal SegmentedElement owner;

				public override void LayoutSubviews()
				{
					base.LayoutSubviews();
					this.owner.LayoutSubviews(this);
				}
				protected override void Dispose(bool disposing)
				{
					if (disposing)
					{
						this.owner = null;
					}
					base.Dispose(disposing);
				}
			}
			#endregion
			protected override void Dispose(bool disposing)
			{
				// Unsubscribes whether or not disposing; on disposing the caption is reset from
				// the item.
				segment.ValueChanged -= SegmentChanged;
				if (disposing)
				{
					this.InitializeSection();
				}
				base.Dispose(disposing);
			}
		}
		#endregion

		readonly TrackItemInfo trackItemInfo;
		TrackItem trackItem;
		UIView touchedShape;
		Section section = new Section(), measureSection;
		readonly NumericElement noteLengthElement = new NumericElement { Caption = "Note length (1 eighth … 4 whole)", Minimum = 1, Maximum = 4 };
		readonly NumericElement noteCountElement = new NumericElement { Caption = "Note count", Minimum = 1, Maximum = 8 };
		readonly UIButton removeButton = new UIButton(), musicSheetButton = new UIButton(), ChartMusic = new UIButton();

		UIPopoverController PopupController
		{
			set;
			get;
		}

		void HandleScaleChanged(object sender, ScaleChangedEventAgrs e)
		{
			// Runs only when a popover exists: it is shown again from the touched shape's frame
			// with a left arrow, or dismissed if there is no shape.
			if (PopupController != null)
			{
				if (touchedShape != null)
				{
					PopupController.PresentFromRect(touchedShape.Frame, touchedShape.Superview, UIPopoverArrowDirection.Left, true);
				}
				else
				{
					PopupController.Dismiss(true);
				}
			}
		}

		public TrackItemInfoDetails(TrackItemInfo trackItemInfo) : base(UITableViewStyle.Grouped, null, false)
		{
			this.trackItemInfo = trackItemInfo;
		}
		public TrackItem TrackItem
		{
			get { return trackItem; }
			set
			{
				// The new item is subscribed before the old one is unsubscribed, so setting the
				// same item again leaves it with one subscription.
				if (value != null)
				{
					value.TrackItemTypeChanged += this.HandleScaleChanged;
				}
				if (trackItem != null)
				{
					trackItem.TrackItemTypeChanged -= this.HandleScaleChanged;
				}
				trackItem = value;
			}
		}
		void OnChordListChordChanged(object sender, ChordChangedEventAgrs e)
		{
			// Replaces the chord, with null as the first argument.
			trackItemInfo.ReplaceChord(null, e.Chord);
		}
		void OnSelectChord(object sender, ChordChangedEventAgrs e) => OnChordListChordChanged(sender, e);

		void UpdateItem()
		{
			// The staff is inserted at row 0 the first time; later calls update that first staff
			// in place.
			if (!Root[0].OfType<StaffElement>().Any())
			{
				Root[0].Insert(0, new StaffElement()
				{
					Scale = TrackItem.Scale,
					Chord = TrackItem.Item.Chord,
					Mode = StaffElementMode.Both
				});
			}
			else
			{
				Root[0].OfType<StaffElement>().First().With(staffElement =>
				{
					staffElement.Scale = TrackItem.Scale;
					staffElement.Chord = TrackItem.Item.Chord;
					staffElement.Mode = StaffElementMode.Both;
				});
			}
			// Length is 1 + log2(8 / NoteCount): counts 8, 4, 2 and 1 give 1 to 4, and 0 gives 3.
			// A count of 3 gives 2.41, which truncates to 2.
			noteLengthElement.Value = (TrackItem.Measure.NoteCount == 0) ? 3 : (int)(1 + (float)Math.Log(8.00 / TrackItem.Measure.NoteCount, 2.0));
			noteCountElement.Value = TrackItem.Repeats;

			Root.Reload(this.noteLengthElement, UITableViewRowAnimation.None);
			Root.Reload(this.noteCountElement, UITableViewRowAnimation.None);

			this.TableView.ReloadRows(new [] { NSIndexPath.FromItemSection(1, 0), NSIndexPath.FromItemSection(2, 0) }, UITableViewRowAnimation.None);
		}

		private async void AutoScroll()
		{
			// Scrolls to the top row after a 1 ms wait, only when section 0 has rows.
			if (this.TableView.NumberOfRowsInSection(0) >= 1)
			{
				await Task.Delay(1);
				this.TableView.ScrollToRow(NSIndexPath.FromItemSection(0, 0), UITableViewScrollPosition.Top, true);
			}
		}



		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// The segments go in first, so the staff that UpdateItem inserts at index 0 sits above
			// them.
			section.Add(new SegmentedElement(section, TrackItem));

			this.measureSection = new Section(string.Empty)
			{
				noteLengthElement,
				noteCountElement
			};
			this.Root = new RootElement("Track Item") { this.section, this.measureSection, new Section()
			{
				new StringElement("Scale: " + (TrackItem.Scale?.ToString() ?? "none"), () => this.NavigationController.PushViewController(new ChooseScaleDialog(trackItemInfo.CurrentTrack, () => trackItemInfo.ShowItem()), true)),
				new StringElement("Common chords", () => this.PresentModalViewController(new UINavigationController(new CommonChordsChooser(trackItemInfo.CurrentTrack, TrackItem.Scale ?? trackItemInfo.CurrentTrack.Scale, c => OnSelectChord(this, new ChordChangedEventAgrs(c)), () => { })), true)),
			} };

			this.removeButton.TouchUpInside += (sender, e) =>
			{
				this.trackItemInfo.RemoveChord();
			};
			this.removeButton.SetTitle("Remove", UIControlState.Normal);
			this.musicSheetButton.SetTitle("Music sheet", UIControlState.Normal);
			this.ChartMusic.SetTitle("Chart", UIControlState.Normal);
			this.View.AddSubviews(this.removeButton, this.musicSheetButton, this.ChartMusic);

			this.musicSheetButton.TouchUpInside += (sender, e) =>
			{
				// Dismisses any modal first, then pushes the sheet on this navigation stack.
				this.DismissModalViewController(true);
				MusicSheetDialog musicSheetDialog = new MusicSheetDialog(this.trackItemInfo);
				this.NavigationController.PushViewController(musicSheetDialog, true);
			};

			this.ChartMusic.TouchUpInside += (sender, e) =>
			{
				this.DismissModalViewController(true);

				MusicSheetDialog musicSheetDialog = new MusicSheetDialog(this.trackItemInfo);
				var navCtrl = new UINavigationController();
				navCtrl.PushViewController(musicSheetDialog, false);
				// The chart's chord picks go through OnSelectChord to ReplaceChord.
				musicSheetDialog.ChooseChord += OnSelectChord;
				this.NavigationController.PresentModalViewController(navCtrl, true);
			};

			this.noteLengthElement.ValueChanged += (sender, e) =>
			{
				// Inverse of the length mapping: 8 >> (value - 1) turns 1, 2, 3 and 4 into 8, 4, 2
				// and 1 notes.
				TrackItem.Measure.NoteCount = 8 >> (noteLengthElement.Value - 1);
				TrackItem.IsDirty = true;
			};

			this.noteCountElement.ValueChanged += (sender, e) =>
			{
				TrackItem.Repeats = noteCountElement.Value;
				TrackItem.IsDirty = true;
			};
			UpdateItem();
		}
		protected override void Dispose(bool disposing)
		{
			// Removes the section's first row, which after UpdateItem is the staff element.
			section.Remove(section.Elements[0]);
			base.Dispose(disposing);
		}
	} 

	static class WithExtensions
	{
		/// <summary>Runs the action on the value (for setting several members of one).</summary>
		public static void With<T>(this T value, Action<T> action)
		{
			// The value is passed to the action unchanged, and nothing is returned.
			action(value);
		}
	}
}
