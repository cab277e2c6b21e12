/*
 * A dialog with one tempo stepper, limited to Track.MIN_TEMPO and Track.MAX_TEMPO and moving by 4.
 * It starts at TrackManager.Track's tempo, and each change is written to _track. _track is set by
 * its field initializer before the constructor builds Root. Setting Track swaps the target and
 * reads its tempo into the stepper, which needs Root to exist, so this can only happen after
 * construction.
 */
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
		/// <summary>
		/// A NumericElement with write-only wrappers for object-initializer use; EditedValue adds
		/// and removes handlers on ValueChanged.
		/// </summary>
		public sealed class TempoElement : NumericElement
		{
			private readonly UIButton tempoButton = new UIButton();
			private readonly UILabel tempoLabel = new UILabel();

			public TempoElement()
			{
				this.EditedValue += (sender, e) =>
				{
					// Retitles the button with the new value, as "Tempo [120]".
					tempoButton.SetTitle("Tempo [" + e.Value.ToString() + "]", UIControlState.Normal);
				};
			}

			public string Title { set { Caption = value; } }
			public int Min { set { Minimum = value; } }
			public int Max { set { Maximum = value; } }
			/// <summary>
			/// Sets how far one stepper press moves the value.
			/// </summary>
			public int Step { set { Stepper.Increment = value; } }

			public event System.EventHandler<NumericElementEventArgs> EditedValue
			{
				add { ValueChanged += value; }
				remove { ValueChanged -= value; }
			}

			public override void LayoutSubviews(UIView view)
			{
				var buttonFrame = tempoButton.Frame;
				var frame = view.Frame;
				// The button keeps its position at 10×40; the label is inset 10 points on each
				// side and uses the view's full height.
				tempoButton.Frame = new CGRect(buttonFrame.Location, new CGSize(10, 40));
				tempoLabel.Frame = new CGRect(new CGPoint(10, 0), new CGSize(frame.Width - 20, frame.Height));
			}
			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
		}
		#endregion
		private Track _track = TrackManager.Track;
		void Refresh()
		{
			((TempoElement)Root[0][0]).Value = _track.Tempo;
		}
		public Track Track
		{
			set
			{
				_track = value;
				this.Refresh();
			}
		}
		public TempoDialog(UIViewController presenter)
			: base(UITableViewStyle.Grouped, null, false)
		{
			Title = "Tempo";
			Root = new RootElement("Tempo")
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
			// Each step is kept on the track.
			((TempoElement)Root[0][0]).EditedValue += (sender, e) => _track.Tempo = e.Value;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	} 
}
