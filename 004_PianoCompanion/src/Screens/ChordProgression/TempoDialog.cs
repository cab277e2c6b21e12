using CoreGraphics;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed class TempoDialog : BaseDialogViewController
	{
		#region Nested Types
		public sealed class TempoElement : NumericElement
		{
			public override void LayoutSubviews(UIView view)
			{
				var rect = button1.Frame;
				var size = view.Frame;
				button1.Frame = new CGRect(rect.Location, new CGSize(10, 40));
				label1.Frame = new CGRect(new CGPoint(10, 0), new CGSize(size.Width - 20, size.Height));
			}
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.EditedValue += (sender, e) =>
					{
						button1.SetTitle("Tempo [" + e.Value.ToString() + "]", UIControlState.Normal);
					};
				}
				base.Dispose(disposing);
			}
		}
		#endregion
		void Refresh()
		{

		}
		public Track Track
		{
			set
			{
				this.Refresh();
			}
		}
		public TempoDialog(UIViewController presenter)
			: base(UITableViewStyle.Grouped, null, false)
		{
			Root = new RootElement("Patterns")
			{
				new StyledSection()
				{
					new TempoElement()
					{
						Title = "Tempo",
						Min = Track.MIN_TEMPO,
						Max = Track.MAX_TEMPO,
						Step = 4,
						Value = TrackManager.Track.Tempo
					}
				}
			};
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	} 
}
