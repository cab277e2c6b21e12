/*
 * Finds the scales that contain a set of notes: either the keys toggled on the screen's piano, or
 * a chord picked from the nav bar. ViewDidLoad builds the views, the piano and a split container
 * (list on the left, details on the right), then wires the buttons and fills the list. The list is
 * refreshed whenever a note changes, or when a chord arrives through the throttle. The favourites
 * and sort buttons act on the shared DataSource. Without a valid ScalesBrowse subscription, both
 * buttons are hidden and their holding control gets the touch handlers instead. UnbindEvents and
 * Dispose undo the piano subscriptions.
 */
using UIKit;
using Foundation;
using CoreGraphics;
using System;
using System.Linq;
using PianoCompanion.Engine.Services;
using Zendelix.Controls;
using PianoCompanion.Controls;
using PianoCompanion.Helper;
using PianoCompanion.Engine;

namespace PianoCompanion.Screens
{
    public sealed partial class ReverseScales : BaseUIViewController
	{
		ScalesSplitView _container;
        UIView favouritesContainer;
        UIButton btnFavourites;
        UIButton btnSortAlpha;
        BarButtonManager _barButtonManager;
        Throttle<Chord> _refreshScalesThrottle;
        VCPiano _vcPiano;
        /// <summary>
        /// A chord held until layout has run; ViewDidLayoutSubviews shows it and then clears it.
        /// </summary>
        Chord _delayedChord;

		public VCPiano VCPiano { get { return this._vcPiano; } }

		private static bool UserInterfaceIdiomIsPhone
		{
			get
			{
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
			}
		}

		public override BaseSplitViewController SplitContainer
		{
			get
			{
				return this._container;
			}
		}

          void UndoButtonHandler(object sender, EventArgs e)
          {
          }
        
		#region Life Cycle
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			CreateViews();
            
			// The piano must exist before RefreshScales, which reads its selected pitch classes
			// when no chord is set.
			this._vcPiano = new VCPiano(0, 0, viewPiano);
			VCPiano.NoteChanged += HandleNoteChanged;
			VCPiano.PianoKeyPressed += HandlePianoKeyPressed;
            
			this._container = new ScalesSplitView(ReverseScales.UserInterfaceIdiomIsPhone);
			this._container.SelectMode = false;
			_container.DetailsViewController = new ReverseScaleInfo { ShowSelector = true };
			this.AddChildViewController(this._container);
			this._container.View.Frame = this.View.Bounds;
			this.View.AddSubview(this._container.View);
			// _dialog is assigned here because the first RefreshScales call below goes through it.
			this._container.LeftViewController = _dialog = new ReverseScalesDialog(this);

		    // Two levels above the favourites button is the control holding both buttons.
		    // GetSuperView yields null if a level is missing, and the cast in ConfigActions then
		    // skips the handlers.
		    favouritesContainer = btnFavourites.GetSuperView(2);

			// Needs _container, which was created above.
			UpdateLayout();
			ConfigNavBarButtons();
			ConfigActions();
			RefreshScales();
		}

		void HandleNoteChanged(object sender, NoteChangedEventArgs e)
		{
		    // A note change drops any chosen chord, so the list follows the piano keys again.
		    _chord = null;
		    RefreshScales();
		}

	    void HandlePianoKeyPressed(int key)
	    {
	        VCPiano.ToggleNote(key);
	    }

        public void ShowChordScales(Chord chord)
        {
            // Before CreateViews has run the throttle is null and the chord is ignored. Otherwise
            // the throttle's callback sets _chord and refreshes the list.
            if (_refreshScalesThrottle != null)
                _refreshScalesThrottle.Parameter = chord;
        }

        public override void UnbindEvents()
        {
            this.VCPiano.NoteChanged -= this.HandleNoteChanged;
            this.VCPiano.PianoKeyPressed -= this.HandlePianoKeyPressed;
        }

		public override void ViewWillLayoutSubviews()
		{
			UpdateLayout();
			base.ViewWillLayoutSubviews();
		}

		void UpdateLayout()
		{
            viewPiano.SetCommonBackgroundColor();
            View.SetCommonBackgroundColor();
			// Centres the piano at the bottom and keeps its size. For example, bounds 1024 wide
			// and a piano 600 wide give x = 512 − 300 = 212.
			this.viewPiano.Frame = new CGRect(this.View.Bounds.Width / 2 - this.viewPiano.Bounds.Width / 2, this.View.Bounds.Bottom - this.viewPiano.Bounds.Height, this.viewPiano.Bounds.Width, this.viewPiano.Bounds.Height);

		  	// The padding is 44 when the sort button is visible, else 0; the container fills the
		  	// height below it.
		  	nfloat topPadding = GetTopContentPadding();
            this._container.View.Frame = new CGRect(0f, topPadding, this.View.Bounds.Width, this.View.Bounds.Height - topPadding);
		}

		public override void ViewDidLayoutSubviews()
		{
			base.ViewDidLayoutSubviews();
			if (this._delayedChord != null)
			{
				this.ShowChordScales(this._delayedChord);
				this._delayedChord = null;
			}
		}
        #endregion

		public void ConfigActions()
		{
			this.btnFavourites.TouchDown += this.BtnFavourites_TouchDown;
			this.btnSortAlpha.TouchDown += this.BtnSortAlpha_TouchDown;
			this.btnFavourites.Hidden = this.btnSortAlpha.Hidden = !Subscription.Validator.IsValid(SubscriptionType.ScalesBrowse);
			// Without the subscription, a touch on the holding control shows the promotion alert
			// and also runs the sort toggle.
			if (!Subscription.Validator.IsValid(SubscriptionType.ScalesBrowse))
			{
				var favouritesControl = this.favouritesContainer as UIControl;
				if (favouritesControl != null)
				{
					favouritesControl.TouchDown += PromoScalesAction;
					favouritesControl.TouchDown += BtnSortAlpha_TouchDown;
				}
			}
		}

        void BtnFavourites_TouchDown (object sender, EventArgs e)
        {
			// Selected is set by ShowFavourite to mean the piano's selected scale is already a
			// favourite, so a touch flips that membership.
			if (this.btnFavourites.Selected)
			{
				DataSource.RemoveScaleToFavourites(this.VCPiano.GetSelectedScale());
			}
			else
			{
				DataSource.AddScaleToFavourites(this.VCPiano.GetSelectedScale());
			}
			DataSource.SortFavouriteScales();
		}

        void BtnSortAlpha_TouchDown (object sender, EventArgs e)
        {
			// Toggles between Alpha and GroupAlpha; any order other than Alpha switches to Alpha.
			// The button is selected while grouped.
			if (DataSource.ScalesSortOrder == ScalesSortOrder.Alpha)
			{
				DataSource.ScalesSortOrder = ScalesSortOrder.GroupAlpha;
				this.btnSortAlpha.Selected = true;
				Statistics.TSetEvent("Scales Type", "Grouped");
			}
			else
			{
				DataSource.ScalesSortOrder = ScalesSortOrder.Alpha;
				this.btnSortAlpha.Selected = false;
				Statistics.TSetEvent("Scales Type", "Alpha");
			}
			// Records the language the grouping was made in, then rebuilds the list in the new
			// order.
			DataSource.ScalesGroupedLang = Localizator.CurrentLanguage;
			this.RefreshScales();
        }

        #region Memory Management
		protected override void Dispose(bool disposing)
		{
			// Releases the container, unhooks the favourites handler through
			// ReleaseDesignerOutlets, then disposes and clears the piano.
			this._container.Dispose();
			this.ReleaseDesignerOutlets();
	        this._vcPiano.Dispose();
            this._vcPiano = null;
			base.Dispose(disposing);
		}

        #endregion

	}
}
