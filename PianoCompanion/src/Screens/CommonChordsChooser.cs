/*
 * Shows the current scale on a keyboard row, with a section listing the chords
 * `ChordService.KeyChords` returns for it. Tapping a chord hands it to the `done` callback and
 * closes the modal screen; Cancel calls `cancel` first. Every `Update` rebuilds the whole table
 * and moves its scale to the front of a static history list shared by all instances. `ViewDidLoad`
 * must run before the table is filled, since it calls `Update` itself. The history button opens a
 * sheet whose entries call `Update` again with an earlier scale.
 */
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


namespace PianoCompanion.Screens 
{
    /// <summary>The scale on a keyboard and its common chords (the triads on its degrees): a tap on one hands it to done; the last scales shown are at hand.</summary>
    public sealed class CommonChordsChooser: PianoCompanion.BaseDialogViewController, IReloadableData
    {
        /// <summary>
        /// Shared by every instance for the life of the process. Holds the most recent scale first,
        /// at most ten entries, and no two with the same `ToString()` text.
        /// </summary>
        static readonly System.Collections.Generic.List<Scale> ScaleHistory = new System.Collections.Generic.List<Scale>();

        public CommonChordsChooser(Track track, Scale scale, Action<Chord> done, Action cancel): base(UITableViewStyle.Grouped, new RootElement("Common chords"), false)
		{
			_track = track;
			_done = done;
			_cancel = cancel;
			_scale = scale;
        }
        
        /// <summary>
        /// A null scale leaves the screen and the history untouched. Otherwise the table is cleared
        /// and rebuilt from scratch, so rows added elsewhere do not survive a call.
        /// </summary>
        public void Update(Scale scale, bool updateTracks) {
            if (scale == null) {
                return;
            }
            _scale = scale;
            // Matching by `ToString()` treats separate `Scale` objects that print alike as one
            // entry. With ten entries already present and C among them, C simply moves to the
            // front.
            ScaleHistory.RemoveAll(s => s.ToString() == scale.ToString());
            ScaleHistory.Insert(0, scale);
            // The insert can push the count to at most eleven, so removing index 10 restores the
            // cap. For example, with A..J present and K new, K goes to index 0 and J is dropped.
            if (ScaleHistory.Count > 10) ScaleHistory.RemoveAt(10);
            Root.Clear();
            // The keyboard spans notes 21 through 108 with no transposition.
            Root.Add(new Section() { new PianoElement() { Scale = _scale, InvisibleNoteCount = 36, MaxNote = 108, MinNote = 21, Transposition = 0 } });
            var chords = new Section("Common chords of " + scale);
            // Each foreach iteration captures its own `chord`, so every row hands back the chord
            // it shows and then dismisses the modal.
            foreach (var chord in ChordService.KeyChords(scale))
                chords.Add(new StringElement(chord.Name, () => { _done(chord); DismissModalViewController(true); }));
            Root.Add(chords);
            ReloadData();
        }
        public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// The cell class has to be registered before `Update` (below) adds the first
			// `PianoElement` row.
			PianoElement.RegisterClassForCellReuse (TableView);
			((UITableView)this.View).EstimatedRowHeight = 200f;
			((UITableView)this.View).RowHeight = 200f;
			// Cancel reports to the caller first, then drops the row height back to 45 before
			// closing.
			NavigationItem.LeftBarButtonItems = new UIBarButtonItem[] { new UIBarButtonItem(Textes.Cancel, UIBarButtonItemStyle.Plain, (sender, e) => {
				_cancel();
                ((UITableView)this.View).RowHeight = 45f;
				DismissModalViewController(true);
			})};
			Style = UITableViewStyle.Grouped;
			EnableSearch = true;
			HidesBottomBarWhenPushed = true;
			// Fills `Root` before `SearchSource` reads `Root[0]`, and also records the opening
			// scale in the history.
			Update(_scale, true);
			// `SearchSource` gets one entry per `RootElement` found in the first section.
			SearchSource = Root[0].Elements.OfType<RootElement>().Select((element) => { 
				return new { Name = element.Summary() };
			}).ToList<object>();

			RightButtonTitle = null;
            UIButton historyButton = new UIButton();
            historyButton.SetTitle(Textes.Top10, UIControlState.Normal);
			var frame =  historyButton.Frame;
			frame.Size = new CGSize(24f, 24f);
			historyButton.Frame = frame;
			historyButton.TouchUpInside += async (sender, e) => {
				var historySheet = new AlertDialogEx(Textes.Top10);
				for (int i = 0; i < ScaleHistory.Count; ++i) 
				{
					// Copied into a local so each sheet action keeps its own scale rather than the
					// shared loop index.
					var scale = ScaleHistory[i];
					var okAction = new EventHandler((arg1, e1) => {
						BeginInvokeOnMainThread(() => {
							// `ContinueWith` may run its callback off the main thread, so the
							// delayed `Update` is marshalled back to it. The 100 ms delay puts the
							// rebuild after the tap that closes the sheet.
							Task.Delay(100).ContinueWith(t => BeginInvokeOnMainThread(() => Update(scale, false)));
						});
					});

					var action = new AlertDialogAction() { Action = UIAlertAction.Create(scale.Name, UIAlertActionStyle.Default, (alertAction) => {
							okAction(null, new EventArgs());
						})
					};
					historySheet.AddAction(action);
				}
				// A Cancel entry is added only when there is at least one scale to choose from.
				if (ScaleHistory.Count >= 1)
					historySheet.AddAction(new AlertDialogAction() { Action = UIAlertAction.Create(Textes.Cancel, UIAlertActionStyle.Cancel, null) });
				historySheet.Show();
			};
			NavigationItem.RightBarButtonItem = new NavBarButton(historyButton);
		}

        /// <summary>
        /// Re-runs `Update` on the current scale; this does nothing until a scale has been set.
        /// </summary>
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
