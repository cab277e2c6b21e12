/*
 * A dialog that copies a block of the track's chords to its end a chosen number of times. The user
 * picks whether to copy from the first or the last chords, how many chords (1 up to the track's
 * count) and how many times (1 to 16). Refresh builds the rows, and Update works out the
 * percentage label and enables the chord count. Track must be set before the view loads, since
 * Refresh reads Track.Count. StartFrom holds the chosen chord count.
 */
using System;
using System.Linq;

using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public enum CopyMode { CopyFromFirst, CopyFromLast }

	public sealed partial class CopyDialog : BaseDialogViewController
	{
		// A row that shows a view of its own: the mode's segments, the percentage's label.
		sealed class ViewElement : Element
		{
			/// <summary>
			/// Adds the given view, or its own label, straight to the cell rather than to its
			/// content view.
			/// </summary>
			public readonly UILabel Label = new UILabel();
			readonly UIView _view;
			public ViewElement(string caption, UIView view = null) : base(caption) { _view = view ?? Label; }
			public override UITableViewCell GetCell(UITableView tv)
			{
				var cell = base.GetCell(tv);
				cell.AddSubview(_view);
				return cell;
			}
		}

		private readonly Action _okAction;
		private readonly UISegmentedControl copyModeSegment = new UISegmentedControl("From first", "From last") { SelectedSegment = 0 };
		private readonly NumericElement timesElement = new NumericElement { Caption = "Times", Minimum = 1, Maximum = 16, Value = 1 };
		private readonly NumericElement ChooseMembers = new NumericElement { Caption = "Chords", Minimum = 1, Value = 1 };
		private readonly ViewElement percentage = new ViewElement("Percentage");

		public CopyDialog(Action okAction)
			: base(UITableViewStyle.Grouped, null, false)
		{
			_okAction = okAction;
			Title = "Copy";
		}
		public Track Track
		{
			set;
			get;
		}
		public int StartFrom
		{
			set;
			get;
		}
		public sealed override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Refresh();
			copyModeSegment.ValueChanged += OnCopyModeChange;
			timesElement.ValueChanged += OnTimesValueChanged;
			ChooseMembers.ValueChanged += OnStartFromValueChanged;
		}

		// Copies the chosen number of chords from the first or the last, the chosen number of times, to the end; an empty track has none to copy.
		void Refresh()
		{
			// The chord count can go up to the track's length; StartFrom starts from the stepper's
			// value.
			ChooseMembers.Maximum = Track.Count;
			StartFrom = ChooseMembers.Value;
			Root = new RootElement("Copy")
			{
				new Section { new ViewElement("Copy", copyModeSegment), ChooseMembers, timesElement },
				new Section { new StringElement("Copy chords", Copy) },
				new Section { percentage }
			};
			Update();
		}

		void Copy()
		{
			// From the last chords, the start is Count - StartFrom, so with 8 chords and 3 chosen
			// it is 5, the last three. The start is worked out once before the loop.
			int start = copyModeSegment.SelectedSegment == 0 ? 0 : Track.Count - StartFrom;
			for (int i = 0; i < timesElement.Value && Track.Count > 0; i++)
				Track.CopyRange(start, StartFrom, Track.Count);
			_okAction?.Invoke();
		}
		void Update()
		{
			var track = Track;
			var mode = copyModeSegment.SelectedSegment == 0 ? CopyMode.CopyFromFirst : CopyMode.CopyFromLast;
			var times = timesElement.Value;

			// Dividing by Count - 1 needs at least two chords, and a position on a chord blanks
			// the label and disables the count. With 5 chords, Index 1, StartFrom 2 and times 3:
			// temp is 2/4*3 = 1.5, truncated to 1. From first gives "1%". From last, away from the
			// last item, gives (4-1-1)/4*3 = 1.5, shown as "1%". At the last item it gives
			// (4+1)/4*3 = 3.75, shown as "3%".
			if (!track.Position.OnChord && track.Count > 1)
			{
				int temp = (int)(((float)(track.Position.Index + (StartFrom - 1))) / (track.Count - 1) * times);
				if (mode == CopyMode.CopyFromLast)
				{
					if (track.Position == track.Last)
					{
						percentage.Label.Text = ((int)((float)(track.Count - 1 + (StartFrom - 1)) / (double)(track.Count - 1) * (double)times)).ToString() + "%";
					}
					else
					{
						percentage.Label.Text = ((int)((float)((track.Count - 1) - (StartFrom - 1) - temp) / (track.Count - 1) * (double)times)).ToString() + "%";

					}
				}
				if (mode == CopyMode.CopyFromFirst)
				{
					percentage.Label.Text = ((int)(((double)(track.Position.Index + (StartFrom - 1))) / (double)(track.Count - 1) * (double)times)).ToString() + "%";
				}
				ChooseMembers.IsEnabled = true;
			}
			else
			{
				percentage.Label.Text = "";
				ChooseMembers.IsEnabled = false;

			}
			// Reloads row 0 of section 2, the percentage row, so that the new label shows.
			this.TableView.ReloadRows(new [] { NSIndexPath.FromItemSection(0, 2) }, UITableViewRowAnimation.None);
		}

		private void OnCopyModeChange(object sender, EventArgs e)
		{
			this.Update();
		}

		private void OnValueChanged(object sender, NumericElementEventArgs e)
		{
			this.Update();
		}

		private void OnStartFromValueChanged(object sender, NumericElementEventArgs e)
		{
			// StartFrom takes the new count before Update uses it.
			StartFrom = e.Value;
			this.Update();
		}

		private void OnTimesValueChanged(object sender, NumericElementEventArgs e)
		{
			this.Update();
		}
	} 
}
