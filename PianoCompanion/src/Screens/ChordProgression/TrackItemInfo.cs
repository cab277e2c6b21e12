/*
 * The right-hand screen of the chord progression split view for one track item. ViewDidLoad builds
 * a zoomable scroll view holding a ChordProgression child, a ChordSuggester fed with the item's
 * chord and track, and a details child, and each layout asks the suggester again. Picking a
 * suggestion or removing the chord changes the item or the track, refreshes the main progression,
 * and replaces this screen in the split view with a new TrackItemInfo or with nothing. TrackItem
 * and CurrentTrack must be set before the view loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using Foundation;
using CoreGraphics;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;


namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>
	/// The item screen: the track's chords (a tap on one opens "Edit Chord": remove it from the track), the chords that fit after the
	/// item's chord (a tap puts the picked one in the item's place), and the item's details.
	/// </summary>
	public sealed partial class TrackItemInfo : BaseUIViewController 
    {
        private ChordProgression _progression;
        public bool IsAddMode { set; private get; }
        public Track CurrentTrack { set; get; }

        private bool _editMenuShown;

        private ChordSuggester _chordSuggester;
        public TrackItem TrackItem { get; set; }
        private TrackItemInfoDetails _details;

        /// <summary>
        /// Reads through the enclosing ChordProgressionSplitView and clears the bar tint on every
        /// read, so this screen must sit inside that split view.
        /// </summary>
        public override UINavigationController NavigationController
        {
            get
            {
                var controller = ((ChordProgressionSplitView)this.SplitViewController).NavigationController;
                controller.NavigationBar.TintColor = null;
                return controller;
            }
        }

        public override UINavigationItem NavigationItem
        {
            get
            {
                return ((ChordProgressionSplitView)this.SplitViewController).NavigationItem;
            }
        }

        public ChordProgression ChordProgression
        {
            get
            {
                return this._progression;
            }
        }

        public void ToggleAddMode(bool toggle)
        {
            this.IsAddMode = toggle;
            // Refreshes the suggestions from the item's chord whether add mode is switched on or
            // off.
            this._chordSuggester.ChordTrackItems(this.TrackItem.Item.Chord, true, this.CurrentTrack);
        }

        public void UpdateSuggestion()
        {
            // Refreshes only while add mode is on.
            if (IsAddMode) this._chordSuggester.ChordTrackItems(this.TrackItem.Item.Chord, true, this.CurrentTrack);
        }


        private ChordProgressionSplitView container;
		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
            this.container = (ChordProgressionSplitView)this.SplitViewController;            
            this.View.BackgroundColor = UIColor.FromPatternImage(UIImage.FromFile("assets/wood_panel.png"));

            var scrollview = new UIScrollView();
            this.View.AddSubview(scrollview);

            scrollview.MaximumZoomScale = Utils.DeviceSize(70, 0);
            scrollview.MinimumZoomScale = Utils.DeviceSize(35, 0);            
            // The zoom starts at its maximum, a scaled 70.
            scrollview.ZoomScale = Utils.DeviceSize(70, 0);


            this._progression = new ChordProgression();
            this._progression.Initialize(false, true);
            // Taps on the progression's chords open the edit menu through ChordTapped.
            this._progression.Action = this.ChordTapped;
            this._progression.Configure(Utils.DeviceSize(110, 200), 0, 0);            
            this.AddChildViewController(this._progression);
            scrollview.AddSubview(this._progression.View);

            this._chordSuggester = new ChordSuggester();
            this._chordSuggester.BackgroundColor = UIColor.Clear;
            this._chordSuggester.Frame = new CGRect(0, Utils.DeviceSize(80, 150), this.View.Frame.Width, 200);
            this.View.AddSubview(this._chordSuggester);            
            // A picked suggestion replaces the item's chord through ReplaceChord.
            this._chordSuggester.ChordSelected = this.ReplaceChord;
 
            this._chordSuggester.ChordTrackItems(this.TrackItem.Item.Chord, true, this.CurrentTrack);

            this._details = new TrackItemInfoDetails(this) { TrackItem = this.TrackItem };
            this.AddChildViewController(this._details);
            this.View.AddSubview(this._details.View);
		}

        internal void ReplaceChord(UICollectionViewCell cell, Chord chord)
        {
            // The item gets a new chord wrapper, then the screen is rebuilt for the same item.
            this.TrackItem.Chord = new TrackItemChord(chord);
            this.ShowItem(this.TrackItem);
        }

        /// <summary>Shows the screen of the item (of the one now at the track's position when none is given).</summary>
        internal void ShowItem(TrackItem item = null)
        {
            MainController.Instance.ChordProgression?.Refresh();
            // A new TrackItemInfo replaces this one instead of being updated in place, so its
            // ViewDidLoad builds everything again.
            this.container.DetailsViewController = new TrackItemInfo { TrackItem = item ?? this.CurrentTrack.TrackItem, CurrentTrack = this.CurrentTrack };
        }

        /// <summary>Takes the item out of the track and closes its screen.</summary>
        internal void RemoveChord()
        {
            int index = this.CurrentTrack.Items.IndexOf(this.TrackItem);
            // An item no longer found in the track is left alone, but the screen still closes.
            if (index >= 0) this.CurrentTrack.removeItem(index);
            MainController.Instance.ChordProgression?.Refresh();
            this.container.DetailsViewController = null;
        }

        private void ChordTapped(UICollectionViewCell cell, Chord chord)
        {
            // Blocks a second menu until the modal's dismiss callback or a tap on the songs row
            // clears the flag.
            if (this._editMenuShown) return;
            this._editMenuShown = true;
            // The first track item holding this chord becomes the screen's item; if none matches,
            // the current one is kept.
            this.TrackItem = this.CurrentTrack.Items.FirstOrDefault(i => i.Item?.Chord == chord) ?? this.TrackItem;

            List<UITableSource.Factory.Section> sections = new List<UITableSource.Factory.Section>();

            var removeCell = UITableSource.Factory.CreateStringElement("Remove from Track", true, false);
            removeCell.selected = RemoveChord;
            removeCell.iconFile = "assets/songs.png";

            string[] code = chord.Name.Split(' ');

            // Strips any slash part from each word of the chord name; for example, a word C/E
            // becomes C. The words are then used for the song lookup.
            for (int i = 0; i < code.Length; i++)
                code[i] = code[i].Split('/')[0];
            
            var suggestionsCell = UITableSource.Factory.CreateStringElement("View Suggestions", false, true);

            // Keeps only letters and #; for example, C#m7 gives C#m. An empty result becomes Maj.
            string type = System.Text.RegularExpressions.Regex.Replace(chord.Name, @"[^A-Za-z#]", "");
            if (type == "") type = "Maj";

            suggestionsCell.selected = delegate { this._chordSuggester.SuggestSpecificChord(type, false, chord.Root); };
            suggestionsCell.iconFile = "assets/picker.png";
            
            string[] suggs;
            
            string[] tweets = Zendelix.Cache.Repository.GetSimilarTweets(code.ToList());
            if (tweets != null)
            {
                List<string> songs = new List<string>();
                
                for (int i = 0; i < tweets.Length; i++)
                    songs.Add(tweets[i].Split(';')[1].Replace("{line_break}", "\n"));
                if (songs.Count > 0) songs.RemoveAt(0);
                
                suggs = songs.Count > 0 ? songs.ToArray() : (new string[] { "No Song Once for this chord." });
            }
            else
                suggs = new string[] { "This chord is not in a song." };
            var songsCell = UITableSource.Factory.CreateStringRepeaterElement(suggs, false, false);
            songsCell.selected = delegate
            {
                this._editMenuShown = false;
                this.container.DismissModalViewControllerAnimated(true);
            };
                
            // The songs section is added whenever the lookup returned an array, even one that
            // yields only the fallback line.
            sections.Add(UITableSource.Factory.CreateSection(new UITableSource.Factory.StringElement[] { removeCell, suggestionsCell }, null, null));
            
            if (tweets != null) sections.Add(UITableSource.Factory.CreateSection(new UITableSource.Factory.StringElement[] { songsCell }, null, null));
            
            // The menu opens from the tapped cell's frame, and its dismiss callback clears
            // _editMenuShown.
            UITableSource.Factory.LaunchModal(sections, "Edit Chord", cell.Frame, this.container, delegate { this._editMenuShown = false; });
        }

        public override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();
            // Each layout pass asks for the suggestions again.
            this._chordSuggester.ChordTrackItems(this.TrackItem.Item.Chord, true, this.CurrentTrack);
        }
        
        protected override void Dispose(bool disposing)
        {
            // Detaches the progression's tap callback so it no longer calls into this screen.
            if (this._progression != null) this._progression.Action = null;
            base.Dispose(disposing);
        }
	}
}
