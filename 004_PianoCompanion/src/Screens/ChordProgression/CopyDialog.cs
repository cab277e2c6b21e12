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
		private readonly NumericElement numericElement = new NumericElement { Caption = "Times", Minimum = 1, Maximum = 16, Value = 1 };
		private readonly NumericElement ChooseMembers = new NumericElement { Caption = "Chords", Minimum = 1, Value = 1 };
		private readonly ViewElement percentage = new ViewElement("Track grows by");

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
			numericElement.ValueChanged += OnTimesValueChanged;
			ChooseMembers.ValueChanged += OnStartFromValueChanged;
		}

		// Copies the chosen number of chords from the first or the last, the chosen number of times, to the end.
		void Refresh()
		{
			ChooseMembers.Maximum = Track.Count;
			StartFrom = ChooseMembers.Value;
			Root = new RootElement("Copy")
			{
				new Section { new ViewElement("Copy", copyModeSegment), ChooseMembers, numericElement },
				new Section { new StringElement("Copy chords", Copy) },
				new Section { percentage }
			};
			Update();
		}

		void Copy()
		{
			int start = copyModeSegment.SelectedSegment == 0 ? 0 : Track.Count - StartFrom;
			for (int i = 0; i < numericElement.Value; i++)
				Track.CopyRange(start, StartFrom, Track.Count);
			_okAction?.Invoke();
		}
		void Update()
		{
			var track = Track;
			var mode = copyModeSegment.SelectedSegment == 0 ? CopyMode.CopyFromFirst : CopyMode.CopyFromLast;
			var times = numericElement.Value;

			// With one chord there is nothing to choose, and the track grows by 100% a time.
			percentage.Label.Text = track.Count == 0 ? "" : (100 * StartFrom * times / track.Count).ToString() + "% (" + (mode == CopyMode.CopyFromFirst ? "first " : "last ") + StartFrom + " × " + times + ")";
			ChooseMembers.IsEnabled = track.Count > 1;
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
			StartFrom = e.Value;
			this.Update();
		}

		private void OnTimesValueChanged(object sender, NumericElementEventArgs e)
		{
			this.Update();
		}
	} 
}
