using System;
using System.Linq;

using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
using PianoCompanion.Screens.MusicSheet;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class CopyDialog : BaseDialogViewController
	{
		public CopyDialog(Action okAction)
			: base(UITableViewStyle.Grouped, null, false)
		{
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
		}

		void Refresh()
		{
		}
		void Update()
		{
			var track = Track;
			var mode = copyModeSegment.SelectedSegment == 0 ? CopyMode.CopyFromFirst : CopyMode.CopyFromLast;
			var times = numericElement.Value;

			if (!track.Position.OnChord)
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
			this.Update();
		}

		private void OnTimesValueChanged(object sender, NumericElementEventArgs e)
		{
			this.Update();
		}
	} 
}
