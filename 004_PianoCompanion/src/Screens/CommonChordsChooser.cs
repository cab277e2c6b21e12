using System;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using Zendelix.Dto;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens;
using MonoTouch.Dialog;
using CoreGraphics;

using Sonorous;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine;
using PianoCompanion.Modules.iOS;


namespace PianoCompanion.Screens 
{
    public sealed class CommonChordsChooser: PianoCompanion.BaseDialogViewController, IReloadableData
    {
        public CommonChordsChooser(Track track, Scale scale, Action<Chord> done, Action cancel): base(UITableViewStyle.Grouped, null, false)
		{
			_track = track;
			_done = done;
			_cancel = cancel;
			_scale = scale;
        }
        
        public void Update(Scale scale, bool updateTracks) {
            if (scale == null) {
                return;
            }
            _track.TransformChord(_done);
        }
        public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			PianoElement.RegisterClassForCellReuse (TableView);
			((UITableView)this.View).EstimatedRowHeight = 200f;
			((UITableView)this.View).RowHeight = 200f;
			NavigationItem.LeftBarButtonItems = new UIBarButtonItem[] { new UIBarButtonItem(Textes.Cancel, UIBarButtonItemStyle.Plain, (sender, e) => {
				_cancel();
                ((UITableView)this.View).RowHeight = 45f;
				DismissModalViewController(true);
			})};
			Style = UITableViewStyle.Grouped;
			EnableSearch = true;
			HidesBottomBarWhenPushed = true;
			Root.Add(new Section() { new PianoElement() { Scale = _scale, InvisibleNoteCount = 36, MaxNote = 108, MinNote = 21, Transposition = 0 } });
			thisSearchSource = Root[0].Elements.OfType<RootElement>().Select((arg) => { 
				return new { Name = arg.Summary() };
			}).ToList<object>();

			RightButtonTitle = null;
            UIButton _historyButton = new UIButton();
			var lparams =  _historyButton.Frame;
			lparams.Size = new CGSize(24f, 24f);
			_historyButton.Frame = lparams;
			_historyButton.TouchUpInside += async (sender, e) => {
				var historySheet = new AlertDialogEx(Textes.Top10);
				for (int i = 0; i < ScaleHistory.Count; ++i) 
				{
					var sc = ScaleHistory[i];
					var okAction = new EventHandler((arg1, e1) => {
						BeginInvokeOnMainThread(() => {
							Task.Delay(100).ContinueWith(t => BeginInvokeOnMainThread(() => Update(sc, false)));
						});
					});

					var action = new AlertDialogAction() { Action = UIAlertAction.Create(sc.Name, UIAlertActionStyle.Default, (okAction2) => {
							okAction(null, new EventArgs());
						})
					};
					historySheet.AddAction(action);
				}
				if (ScaleHistory.Count >= 1)
					historySheet.AddAction(new AlertDialogAction() { Action = UIAlertAction.Create(Textes.Cancel, UIAlertActionStyle.Cancel, null) });
			};
			NavigationItem.RightBarButtonItem = new NavBarButton(_historyButton);
		}

        public void Reload() 
        {
            if (_scale == null) {
                return;
            }
            Update(_scale, true);
        }

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		private Track _track;
		private Scale _scale;
		private Action<Chord> _done;
		private Action _cancel;
    }
}
