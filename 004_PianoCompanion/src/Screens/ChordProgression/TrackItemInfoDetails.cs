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
	public sealed partial class TrackItemInfoDetails : BaseDialogViewController
	{
		#region Nested Types
		public sealed partial class SegmentedElement : Element
		{
			public TrackItem TrackItem
			{
				set;
				get;
			}
			void InitializeSection()
			{
				section.Caption = TrackItem.ChordAccidentalChange.ToText();
			}
			void SegmentChanged(object sender, EventArgs e)
			{
				TrackItem.ChordAccidentalChange = (ChordAccidentalChangeEnum)segment.SelectedSegment;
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
				var size = view.Frame;
				segment.Frame = new CGRect(10, 10, size.Width - 20, size.Height - 20);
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
				segment.Clicked -= SegmentChanged;
				if (disposing)
				{
					this.InitializeSection();
				}
				base.Dispose(disposing);
			}
		}
		#endregion

		UIPopoverController PopupController
		{
			set;
			get;
		}

		void HandleScaleChanged(object sender, ScaleChangedEventAgrs e)
		{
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

		}
		void UpdateItem()
		{
			if (!Root[0].OfType<StaffElement>().Any())
			{
				Root[0].Insert(0, new StaffElement()
				{
					Scale = TrackItem.Scale,
					Chord = TrackItem.Chord,
					Mode = StaffElementMode.Preference
				});
			}
			else
			{
				Root[0].OfType<StaffElement>().First().With(stafflemenet =>
				{
					stafflemenet.Scale = TrackItem.Scale;
					stafflemenet.Chord = TrackItem.Chord;
					stafflemenet.Mode = StaffElementMode.Preference;
				});
			}
			mrgFirst.Value = (TrackItem.Measure.NoteCount == 0) ? 3 : (float)(1 + (float)Math.Log(8.00 / TrackItem.Measure.NoteCount, 2.0));
			mrgNoteCount.Value = TrackItem.Measure.NoteCount;

			Root.Reload(this.mrgFirst, UITableViewRowAnimation.None);
			Root.Reload(this.mrgNoteCount, UITableViewRowAnimation.None);

			this.TableView.ReloadRows(new [] { NSIndexPath.FromItemSection(1, 0), NSIndexPath.FromItemSection(2, 0) }, UITableViewRowAnimation.None);
		}

		private async void AutoScroll()
		{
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

			section.Add(new StaffElement() { Scale = Chord.Default.Scale, Chord = Chord.Default, Mode = StaffElementMode.Preference });

			this.section1 = new Section(string.Empty)
			{
				mrgFirst,
				mrgNoteCount,
				boxListChordStartTime,
				boxListRequiredTimes
			};
			this.Root = new RootElement("Track Item") { this.section, this.section1 };

			this.removeButton.TouchUpInside += (sender, e) =>
			{
				this.DismissModalViewController(true);
			};

			this.rules.TouchUpInside += (sender, e) =>
			{
				MainController.Instance.ApplicationRootElement.NavigateToBillingRules();
			};


			this.ChooseMembers.TouchUpInside += (sender, e) =>
			{
				MainController.Instance.ApplicationRootElement.Gestures.Activated = false;

				this.DismissModalViewController(true);
				MusicSheetDialog musicSheetDialog = new MusicSheetDialog(this.trackItemInfo);
				this.NavigationController.PushViewController(musicSheetDialog, true);
			};

			this.ChartMusic.TouchUpInside += (sender, e) =>
			{
				MainController.Instance.ApplicationRootElement.Gestures.Activated = false;
				this.DismissModalViewController(true);

				MusicSheetDialog musicSheetDialog = new MusicSheetDialog(this.trackItemInfo);
				var navCtrl = new UINavigationController();
				navCtrl.PushViewController(musicSheetDialog, false);
				musicSheetDialog.ChooseChord += OnSelectChord;
				this.NavigationController.PresentModalViewController(navCtrl, true);
			};

			this.boxListRequiredTimes.ValueChanged += (sender, e) =>
			{
				mrgNoteCount.Value = (int)mrgFirst.Value;
			};

			this.boxListChordStartTime.ValueChanged += (sender, e) =>
			{
				mrgFirst.Value = (float)(1 + (float)Math.Log(8.00 / mrgNoteCount.Value, 2.0));
			};
		}
		protected override void Dispose(bool disposing)
		{
			section.Remove(section.Elements[0]);
			base.Dispose(disposing);
		}
	} 
}
