/*
 * Runs the chords screen. A ChordsFilter wraps the chords table and owns the root note and the
 * selection. ViewDidLoad builds the filter, a root selector, a ChordChooser overlay and a
 * ChordsSplitView whose right side is a ChordInfo. When a row is picked, the filter's callback
 * raises ChordChanged, opens the chord's details if it is available, and updates the chooser's
 * flags. ShowChordInfo sends a chord to the details, records it as recent and raises ChordChanged.
 * InitChordsFilter must run before any member that reads _chordsFilter.
 */
using UIKit;
using Foundation;
using System;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine;
using PianoCompanion.Helper;
using PianoCompanion.Controls;

namespace PianoCompanion.Screens
{
    [Register("Chords")]
    public sealed partial class Chords : BaseUIViewController, IChordsList, IReloadableData
    {
        private ChordsFilter _chordsFilter;
		private ChordChooser _chordChooser;
		private bool _openDetails = true;
		private ChordsSplitView _container;

		/// <summary>
		/// These setters forward to _chordsFilter, so they need InitChordsFilter to have run first.
		/// </summary>
		public bool SelectMode { set { this._chordsFilter.SelectMode = value; } }
		public Zendelix.Services.Semitone RootNote { set { this._chordsFilter.RootNote = value; } }
		public Chord AutoSelectedChord { set { this._chordsFilter.AutoSelectedChord = value; } }

		public override UINavigationController NavigationController
		{
			get {
				// When this controller is not itself on a navigation stack, it borrows the split
				// container's. That container is null until ViewDidLoad creates it.
				return base.NavigationController ?? this.SplitContainer.NavigationController;
			}
		}

		public ChordChooser ChordChooser
		{
			get
			{
				return this._chordChooser;
			}
		}

		public Chord SelectedChord
		{
			get
			{
				return this._chordsFilter.GetSelectedChord();
			}
		}

		public void ShowChordInfo(Chord chord, bool isSelected)
		{
			(this._container?.RightViewController as ChordInfo)?.ShowChordInfo(chord, false);
			// The chord is recorded before the refresh so the recent list shows it. _recentChords
			// stays null until ConfigNavBarButtons runs.
			ChordService.AddRecentChord(chord);
			this._recentChords?.Refresh();
			this.OnChordChanged(chord);
		}

		UIActionSheet optionsSheet;
        
		public sealed class PickerViewModelEx : PickerViewModel
		{
			private Chords _chords;
			public override void Selected(UIPickerView picker, nint row, nint component)
			{
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
		}

		public override BaseSplitViewController SplitContainer
		{
			get
			{
				return this._container;
			}
		}

      RootSelector _rootSelector;

		private static bool UserInterfaceIdiomIsPhone
		{
			get
			{
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
			}
		}
		public event EventHandler<ChordChangedEventAgrs> ChordChanged;
        /// <summary>
        /// With no argument this falls back to the current selection. Nothing is raised when there
        /// are no subscribers or no chord at all. The sender is the filter, not this controller.
        /// Copying the handler first keeps an unsubscribe between the check and the call from
        /// nulling it.
        /// </summary>
        public void OnChordChanged(Chord chord = null)
		{
			var handler = this.ChordChanged;
			chord = chord ?? this.SelectedChord;
			if (handler != null && chord != null)
			{
				handler(this._chordsFilter, new ChordChangedEventAgrs(chord));
			}
		}

      void DidMoveSplitToPositionHandler(MTSplitViewLib.MTSplitViewController controller, float position)
      {
          // Constraints are reloaded before UpdateLayout so the layout sees the new split
          // position.
          this.Container.ReloadLayoutConstraints();
          this.UpdateLayout();
      }
		#region UI Layout
		private void UpdateLayout()
		{
		}
		#endregion
      
		#region Navigation Bar
		private void CreateNavBarRightButtons()
		{
			// _openDetails starts true and nothing here changes it, so these buttons are always
			// built.
			if (this._openDetails)
			{
				this.optionsSheet = new UIActionSheet(
				                             "Options",
				                             null,
				                             LocalizationService.GetMessage("Cancel"),
				                             null,
				                             LocalizationService.GetMessage("Add custom chord"),
				                             LocalizationService.GetMessage("Edit custom chord")
				                            ); 
				this.optionsSheet.Clicked += this.AddCustomChordsDialogHandler;
				UIBarButtonItem helpButton = new UIBarButtonItem(
				                                       "Help".LocalizedString(),
				                                       UIBarButtonItemStyle.Plain,
				                                       delegate(object sender, EventArgs e)
				{
				}
				                                      );
				UIBarButtonItem actionButton = new UIBarButtonItem(
				                                       UIBarButtonSystemItem.Action,
				                                       delegate(object sender, EventArgs e)
				{
					this.optionsSheet.ShowFrom(base.NavigationItem.RightBarButtonItem, true);
				}
				                                      );
				// This replaces any existing right items. ConfigNavBarButtons later appends "Find
				// chord" to this array, so it must run after this method.
				base.NavigationItem.RightBarButtonItems = new UIBarButtonItem[] { helpButton, actionButton };
			}
		}

		private void AddCustomChordsDialogHandler(object sender, EventArgs e)
		{
			var args = e as UIButtonEventArgs;
			// The code treats index 0 as "Add custom chord" and index 1 as "Edit custom chord".
			// Any other index, such as cancel, does nothing. Edit is also ignored when the
			// selected chord is missing or not custom.
			if (args != null && args.ButtonIndex == 0)
			{
				this.ShowCustomChordsDialog();
			}
			else if (args != null && args.ButtonIndex == 1 && this.SelectedChord != null && this.SelectedChord.IsCustom)
			{
				this.ShowCustomChordsDialog(this.SelectedChord);
			}
		}

		private void ShowCustomChordsDialog(Chord chord = null)
		{
			CustomChordsViewController customChordsViewController = new CustomChordsViewController { Chord = chord };
			// When the dialog closes, the filter refreshes and notifies so an added or edited
			// chord appears in the list.
			customChordsViewController.Closed = delegate(CustomChordsViewController controller)
			{
				this._chordsFilter.RefreshAndNotify();
			};
			customChordsViewController.ShowFor(this.NavigationController);
		}

        private nfloat FullWidth
        {
            get{ return this._container.View.Bounds.Width; }
        }

		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews();
		}
		#endregion

      

	  public void OpenChordDetails(Chord c)
	  {
		// A chord that is not available shows a locked sheet. Its button 0 starts the unlock, but
		// the details are not opened from here.
		if (ChordService.HasOrCanBuy(c))
		{
			this._chordsFilter.OpenChordDetails(c);
			this.ShowChordInfo(c, true);
		}
		else
		{
			var actionSheet = new UIActionSheet("Locked".LocalizedString(),
				null,
				"Cancel".LocalizedString(),
				null,
				"Watch a video to unlock".LocalizedString()
			);
			actionSheet.Clicked += (sender, e) =>
				{
					if (e.ButtonIndex == 0)
						EconomyManager.BuyChordUnlock(c);
				};
			actionSheet.ShowInView(View);
		}
	  }
      
	  private void InitChordsFilter()
	  {
          // The touch zone is removed from the table before the filter takes it over.
          this.tvChords.RemoveSEMTouchZone();
          
          this._chordsFilter = new ChordsFilter(
			                             this.tvChords,
			                             () =>
			                             {
				                             // Order on each selection: raise ChordChanged, then
				                             // open the details (which may show the locked sheet
				                             // instead), then tell the chooser whether a chord is
				                             // selected.
				                             this.OnChordChanged();
				                             this.OpenChordDetails(this.SelectedChord);
				                             this.ChordChooser.SetHasChord(this.SelectedChord != null);
				                             this.ChordChooser.SetCanCompare(true);
			                             });
	  }
      
		#region Life Cycle
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			this.InitChordsFilter();
			this._chordsFilter.ShowAllChords();
			this._chordsFilter.Refresh();
          
			// This scrolls to a selection the filter already holds before the first automatic
			// selection runs.
			if (this._chordsFilter.HasSelectedChord())
			{
				this.tvChords.ScrollToRow(
					                              this._chordsFilter.GetSelectedIndexPath(),
					                              UITableViewScrollPosition.Middle,
					                              false);
			}
		    
			// A new root re-filters the list, and SelectFirstRow then picks a row in it.
			_rootSelector = new RootSelector(btnRootSelector, tvChords, lblClear, newRoot =>
				{
					this._chordsFilter.RootNote = newRoot;
					this.SelectFirstRow();
				}, this);
			// The first callback shows the filter's selection and does nothing if there is none.
			// The second shows the chord the chooser hands back.
			this._chordChooser = ChordChooser.AddChordChooser(
				                               delegate
				{
					if (!this._chordsFilter.HasSelectedChord())
					{
						return;
					}
					this.ShowChordInfo(this._chordsFilter.GetSelectedChord(), true);
				},
				                               delegate(Chord chord)
				{
					this.ShowChordInfo(chord, false);
				},
				                               this.View);
			this._chordChooser.SetHasChord(this._chordsFilter.HasSelectedChord());
			this._chordChooser.SetCanCompare(true);
			this._container = new ChordsSplitView(Chords.UserInterfaceIdiomIsPhone);
			this._container.SelectMode = false;
			this._container.DetailsViewController = new ChordInfo { ShowSelector = true };
			this.AddChildViewController(this._container);
			this._container.View.Frame = this.View.Bounds;
			this.View.AddSubview(this._container.View);
			// The container's view is added after the chooser, so the chooser is brought back on
			// top of it.
			this.View.BringSubviewToFront(this._chordChooser.View);
			SelectFirstRow();
			NavigationItem.Title = "Main_Chords".LocalizedString();
			UpdateLayout();
			// Nav bar buttons are created before ConfigNavBarButtons, which appends to them.
			CreateNavBarRightButtons();
			ConfigNavBarButtons();
			// The buttons above replace the add-to-library button the details shown first set: set it again.
			(this._container.RightViewController as ChordInfo)?.ConfigActions();
		}

		public override void ViewDidAppearEx(bool animated, bool isFirstTime)
		{
			base.ViewDidAppearEx(animated, isFirstTime);
			// If the filter is missing, it is built as ViewDidLoad builds it. It is then refreshed
			// on every appearance.
			if (this._chordsFilter == null)
			{
				this.InitChordsFilter();
				this._chordsFilter.ShowAllChords();
			}
			this._chordsFilter.Refresh();
		}
		#endregion
      
		/// <summary>
		/// This holds the id of a chord to select once. Zero means none, and it is cleared after
		/// that chord is scrolled to.
		/// </summary>
		int _autoSelectedChordId;
        public void SelectFirstRow()
		{
			int itemsCount = this._chordsFilter.GetItemsCount();
			// On a phone this always runs; elsewhere it runs only when nothing is selected. With
			// an empty list it does nothing. Example on a phone with a selection: that row is
			// highlighted again and scrolled to the top. With nothing selected and an id of 7,
			// chord 7 is selected, scrolled to the middle, and the id is reset to 0.
			if (itemsCount != 0 && (Chords.UserInterfaceIdiomIsPhone || !this._chordsFilter.HasSelectedChord()))
			{
				if (this._chordsFilter.HasSelectedChord())
				{
					this.tvChords.SelectRow(this._chordsFilter.GetSelectedIndexPath(), false, UITableViewScrollPosition.None);
				}
				else
				{
					if (_autoSelectedChordId > 0)
						this._chordsFilter.SelectChord(_autoSelectedChordId);
					else
						this._chordsFilter.SelectFirstRow();
				}
				if (this._chordsFilter.GetSelectedIndexPath() != null)
				{
					if (_autoSelectedChordId > 0)
					{
						this.tvChords.ScrollToRow(this._chordsFilter.GetSelectedIndexPath(), UITableViewScrollPosition.Middle, false);
						_autoSelectedChordId = 0;
					}
					else
						this.tvChords.ScrollToRow(this._chordsFilter.GetSelectedIndexPath(), UITableViewScrollPosition.Top, false);
				}
			}
		}

      public void RefreshChords(Chord chord = null)
		{
			// Assigning the root to itself runs the filter's RootNote setter again before the
			// refresh.
			this._chordsFilter.RootNote = this._chordsFilter.RootNote;
			this._chordsFilter.Refresh();
			// The chooser is null until ViewDidLoad creates it.
			if (this._chordChooser != null)
			{
				this._chordChooser.SetHasChord(this._chordsFilter.HasSelectedChord());
				this._chordChooser.SetCanCompare(true);
			}
			// The stored chord is reselected only when the chord passed in has that same id.
			if (_autoSelectedChordId > 0 && chord != null && chord.Id == _autoSelectedChordId)
			{
				Console.WriteLine("_autoSelectedChordId:{0}", _autoSelectedChordId);
				this._chordsFilter.SelectChord(_autoSelectedChordId);
			}
		}


	  public void Reload()
      {
          RefreshChords();
      }

      
      #region Memory Management
		protected override void Dispose(bool disposing)
		{
			// The container is disposed before the base controller.
			this._container?.Dispose();
			this.ReleaseDesignerOutlets();
			base.Dispose(disposing);
		}

		private void ReleaseDesignerOutlets()
		{
		}
      #endregion
	}
}
