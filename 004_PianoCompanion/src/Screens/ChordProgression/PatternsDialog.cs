using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class PatternsDialog : BaseDialogViewController
	{
		#region Nested Types
		public sealed class PopoverElementEx : RootElement
		{
			public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
			{
				base.Selected(dvc, tableView, path);
			}
			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
			static readonly private UIColor color = UIColor.White;
			static readonly private UIColor highlightedColor = new UIColor(((float)0x22) / 255, ((float)0x9b) / 255, ((float)0xff) / 255, 1);
		}
		#endregion

		UIPopoverController ElementPopover
		{
			set;
			get;
		}
		BaseDialogViewController PopupDialog
		{
			set;
			get;
		}
		ChordProgression ChordProgression
		{
			set;
			get;
		}
		public PatternsDialog(ChordProgression chordProgression)
			: base(UITableViewStyle.Grouped, null, false)
		{
			ChordProgression = chordProgression;
		}
		public void OnPatternSelected(Track track)
		{
			if (PatternSelected != null)
			{
				PatternSelected(track);
			}
		}
		public event PatternSelectedHandler PatternSelected;
		private void Refresh()
		{
		}

		private void RefreshPatterns()
		{
		}


		protected override void Dispose(bool disposing)
		{
			this.MemberCollectionView.Layer.DoubleSided = false;
			MemberCollectionView.RemoveGradientLayers();


			base.Dispose(disposing);
		}
	} 
}
