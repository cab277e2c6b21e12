/*
 * Shows the current track's chords as a collection and, when built with tools, a key-and-tempo
 * label plus buttons that push dialogs onto the navigation stack. Call Initialize before anything
 * touches View, because ViewDidLoad reads both flags to decide what to build. Every change made in
 * a dialog comes back through Done, which pops the dialog and calls Refresh. Refresh also follows
 * TrackManager.Track: when the track object changes, the ItemRemoved handler moves to the new one.
 * A chord tap either goes to Action or opens a TrackItemInfo in the split view's details pane.
 */
using System;

using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>
	/// The progression editor: the current track's chords in order and, in the editor, its tools. In the
	/// editor a tapped chord opens its item screen; inside an item screen it is handed to Action.
	/// </summary>
	public sealed partial class ChordProgression : BaseUIViewController
	{
		ChordProgressionList _list;
		UILabel _info;
		/// <summary>
		/// The track whose ItemRemoved event this screen is subscribed to. Refresh compares it with
		/// TrackManager.Track to see when the track has been replaced.
		/// </summary>
		Track _track;
		/// <summary>
		/// Tools default to on. Both flags are read in ViewDidLoad and ItemTapped, so setting them
		/// later has no effect on what has already been built.
		/// </summary>
		bool _withTools = true, _inItemScreen;

		public Action<UICollectionViewCell, Chord> Action { get; set; }

		public void Initialize(bool withTools, bool inItemScreen)
		{
			_withTools = withTools;
			_inItemScreen = inItemScreen;
		}

		/// <summary>
		/// Keeps the view's current width. Reading View here loads the view, so Initialize must
		/// already have been called.
		/// </summary>
		public void Configure(nfloat height, int x, int y)
		{
			View.Frame = new CGRect(x, y, View.Frame.Width, height);
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			_list = new ChordProgressionList(this);
			AddChildViewController(_list);
			View.AddSubview(_list.View);
			// Without tools the screen holds only the list. _info stays null, so Refresh leaves
			// the label alone and MainController is never pointed at this instance.
			if (!_withTools)
				return;
			MainController.Instance.ChordProgression = this;
			View.AddSubview(_info = new UILabel());
			AddTool("Patterns", () => Show(new PatternsDialog(this), dialog => dialog.PatternSelected += track => Done()));
			AddTool("Key", () => Show(new ChooseKeyDialog(Done) { Track = TrackManager.Track }));
			AddTool("Tempo", () => Show(new TempoDialog(this)));
			AddTool("Copy", () => Show(new CopyDialog(Done) { Track = TrackManager.Track }));
			AddSongTools();
			Refresh();
		}

		void AddTool(string title, System.Action tapped)
		{
			var button = new UIButton();
			button.SetTitle(title, UIControlState.Normal);
			button.TouchUpInside += (sender, e) => tapped();
			View.AddSubview(button);
		}

		/// <summary>
		/// prepare runs before the push, so handlers such as PatternSelected and SongSelected are
		/// attached before the dialog can fire them.
		/// </summary>
		void Show<T>(T dialog, Action<T> prepare = null) where T : UIViewController
		{
			prepare?.Invoke(dialog);
			NavigationController.PushViewController(dialog, true);
		}

		/// <summary>
		/// Popping first and then calling Refresh makes the label and list show whatever the dialog
		/// changed, such as a new key, tempo or loaded song.
		/// </summary>
		void Done()
		{
			NavigationController.PopViewController(true);
			Refresh();
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
			Refresh();
		}

		public void Refresh()
		{
			// Only the tooled editor listens for removals. The old track is unsubscribed before
			// the new one is subscribed, so one screen never holds handlers on two tracks.
			if (_withTools && _track != TrackManager.Track) {
				if (_track != null)
					_track.ItemRemoved -= OnItemRemoved;
				(_track = TrackManager.Track).ItemRemoved += OnItemRemoved;
			}
			_list?.Refresh();
			// The label text follows the pattern "Key: root scale · Tempo: n". For example, a
			// track in C major at 120 shows "Key: C Major · Tempo: 120", if the scale's name is
			// "Major".
			if (_info != null)
				_info.Text = "Key: " + Chord.RootName((int)TrackManager.Track.Scale) + " " + TrackManager.Track.Scale.Name + " · Tempo: " + TrackManager.Track.Tempo;
		}

		// The item screen of a removed chord closes.
		void OnItemRemoved(object sender, EventArgs e)
		{
			// The details pane is cleared only when this screen sits inside a
			// ChordProgressionSplitView.
			if (ParentViewController is ChordProgressionSplitView split)
				split.DetailsViewController = null;
			Refresh();
		}

		internal void ItemTapped(int index)
		{
			// index comes straight from the collection and is used unchecked against Items.
			// Section 0 is assumed when the cell is looked up.
			var item = TrackManager.Track.Items [index];
			if (_inItemScreen)
				Action?.Invoke(_list.CollectionView.CellForItem(NSIndexPath.FromItemSection(index, 0)), item.Chord.Chord);
			else if (ParentViewController is ChordProgressionSplitView split)
				split.DetailsViewController = new TrackItemInfo { TrackItem = item, CurrentTrack = TrackManager.Track };
		}

		public sealed partial class ChordProgressionList : BaseCollectionViewController
		{
			readonly ChordProgression _owner;
			Track _track;

			public ChordProgressionList(ChordProgression owner)
			{
				_owner = owner;
			}

			/// <summary>The track shown; setting it installs the collection's source for it.</summary>
			public Track Track {
				get { return _track; }
				set {
					_track = value;
					// Each assignment installs a new data source for the new track and reloads the
					// whole collection.
					CollectionView.DataSource = new TrackCollectionSource(this, value);
					CollectionView.ReloadData();
				}
			}

			public MainController Manager => MainController.Instance;

			public sealed class TrackCollectionCell : UICollectionViewCell
			{
				public static readonly NSString TRACK_CELL = new NSString("TrackCollectionCell");

				readonly UILabel _name = new UILabel();

				public TrackCollectionCell()
				{
					ContentView.AddSubview(_name);
				}

				public void Update(TrackItem item)
				{
					// Both the text and the background colour come from the item's chord.
					_name.Text = item.Chord.FullName;
					BackgroundColor = StaticResources.Controls.BackgroundChord(item.Chord.Chord);
				}
			}
		}
	}

	static class GradientLayerExtensions
	{
		/// <summary>Takes off the gradient layers iOS 11 adds under a view; none are drawn here.</summary>
		public static void RemoveGradientLayers(this UIView view)
		{
		}
	}
}
