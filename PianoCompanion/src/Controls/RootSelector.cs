/*
 * A bar of buttons for choosing a chord root plus either an inversion or a favourite flag, shown
 * according to SelectorMode. A tap on the root button presents a RootSelection popup from the
 * parent controller. The chosen root flows through OnRootChanged, which updates the button title
 * and the Container's record, dismisses the popup and calls the owner's callback. The inversion
 * button opens an action sheet of localized inversions; its choice sets the title and raises
 * InversionChanged. The second constructor only wires an owner's existing root button and creates
 * no other buttons.
 */
using System;
using System.Drawing;
using UIKit;
using PianoCompanion.Engine;
using Zendelix;
using Zendelix.Services;
using ObjCRuntime;
using Foundation;
using MonoTouch.Dialog;
using CoreGraphics;
using PianoCompanion.Engine.Services;
using System.Runtime.CompilerServices;
#pragma warning disable 1591

namespace PianoCompanion.Controls
{
	public sealed class RootSelector : UIView
	{
		public enum SelectorMode
		{
			RootAndInversion,
			RootAndFavourites
		}

		UIButton _btnRoot;
		UIButton _btnInversion;
		UIButton _btnFavourite;
		UIViewController _parent;
		SelectorMode _mode;
		/// <summary>
		/// Index last chosen from the inversion sheet or set through Inversion; each new
		/// RootSelection receives it.
		/// </summary>
		int _inversion;
		public Action<int?> InversionChanged;
		public Action<bool> FavouriteChanged;
		UIActionSheet _inversionActionSheet;
		ILocalization _localization;
		SelectorMode _defaultMode;
		/// <summary>
		/// Set only by the constructor that wraps an owner's button; OnRootChanged calls it last.
		/// </summary>
		Action<Semitone> _rootChanged;

		/// <summary>The root picker; the RootSelection it holds keeps the root chosen last.</summary>
		public ContextPickerViewController<RootSelection> Container { get; } = new ContextPickerViewController<RootSelection> (new RootSelection (0));

		/// <summary>
		/// Write-only: it changes the root button's title to the root's ToString text, and the root
		/// itself is kept in Container's RootSelection.
		/// </summary>
		public Semitone Root
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
		set
			{
				SetButtonText(_btnRoot, value.ToString());
			}
		}

		/// <summary>
		/// Stores the index and retitles the button, but does not raise InversionChanged.
		/// </summary>
		public int Inversion
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
		set
			{
				_inversion = value;
				SetButtonText(_btnInversion, Chord.GetInversionString(value));
			}
		}

		/// <summary>
		/// Sets the flag silently; FavouriteChanged fires only from taps.
		/// </summary>
		public bool IsFavouriteSelected
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
		set
			{
				_btnFavourite.Selected = value;
			}
		}

		public SelectorMode Mode
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
		set
			{
				// Acts only on a real change, swapping which second button is a subview; the next
				// layout pass then places the buttons.
				if (_mode != value)
				{
					_mode = value;

					switch (_mode) {
						case SelectorMode.RootAndInversion:
							_btnFavourite.RemoveFromSuperview ();
							AddSubview (_btnInversion);
							SetNeedsLayout ();
							break;
						case SelectorMode.RootAndFavourites:
							_btnInversion.RemoveFromSuperview ();
							AddSubview (_btnFavourite);
							SetNeedsLayout ();
							break;
					}
				}
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public RootSelector (UIViewController parent, SelectorMode mode)
		{
			// The localization service comes from the TinyIoC container and supplies the inversion
			// sheet's texts.
			_localization = TinyIoCContainer.Current.Resolve<ILocalization>();

			_parent = parent;
			_mode = mode;

			_btnRoot = new UIButton ();
			_btnRoot.BackgroundColor = ChordArpeggiatorHelpers.BlueDarkLight;
			_btnRoot.SetBackgroundImage (ButtonHighlightedBackground, UIControlState.Highlighted);
			_btnRoot.TouchUpInside += btnRoot_TouchUpInside;
			_btnRoot.SetTitleColor (ChordArpeggiatorHelpers.LightColor, UIControlState.Normal);
			_btnRoot.Font = UIFont.FromName (ChordArpeggiatorHelpers.FontNameRegular, ChordArpeggiatorHelpers.FontSizeSmall);
			_btnRoot.SetTitle ("Root", UIControlState.Normal);
			AddSubview (_btnRoot);

			_btnInversion = new UIButton ();
            _btnInversion.BackgroundColor = ChordArpeggiatorHelpers.BlueDarkLight;
            _btnInversion.SetBackgroundImage (ButtonHighlightedBackground, UIControlState.Highlighted);
			_btnInversion.SetTitleColor (ChordArpeggiatorHelpers.LightColor, UIControlState.Normal);
			_btnInversion.Font = UIFont.FromName (ChordArpeggiatorHelpers.FontNameRegular, ChordArpeggiatorHelpers.FontSizeSmall);
			_btnInversion.TouchUpInside += btnInversion_TouchUpInside;
			// Starts with the title for inversion 0, matching _inversion's default.
			_btnInversion.SetTitle (Chord.GetInversionString(0), UIControlState.Normal);
			if (_mode == SelectorMode.RootAndInversion)
				AddSubview (_btnInversion);

            _btnFavourite = new FavouriteButton();
            // TouchDown, so the favourite flag flips as the finger lands rather than on release.
            _btnFavourite.TouchDown += btnFavourites_TouchDown;
			if (_mode == SelectorMode.RootAndFavourites)
				AddSubview (_btnFavourite);
		}

        /// <summary>A root button in the owner's layout: the chosen root goes to <paramref name="rootChanged"/> and the button's title.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public RootSelector (UIButton btnRoot, UITableView table, UILabel lblClear, Action<Semitone> rootChanged, UIViewController parent)
		{
			_localization = TinyIoCContainer.Current.Resolve<ILocalization>();
			_parent = parent;
			_rootChanged = rootChanged;
			// The owner's button keeps its own layout; this only adds the popup handler, which
			// Dispose removes again.
			_btnRoot = btnRoot;
			_btnRoot.TouchUpInside += btnRoot_TouchUpInside;
		}

        /// <summary>Takes the root as chosen, without telling the owner: the button shows it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void SetRootNote (Semitone root)
		{
			// Updates the record and the title only: no popup is dismissed and the owner's
			// callback is not called.
			Container.Container.Root = root;
			Root = root;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		void btnFavourites_TouchDown(object sender, EventArgs e)
		{
			// Ends editing in the parent's view so an open keyboard closes before the toggle.
			_parent.View.EndEditing(true);

			var btn = (UIButton) sender;
			// Toggles first, then reports the new state.
			btn.Selected = !btn.Selected;

			if (FavouriteChanged != null)
				FavouriteChanged(btn.Selected);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void btnRoot_TouchUpInside (object sender, EventArgs e)
		{
			ShowPopup ();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowPopup ()
		{
			_parent.View.EndEditing(true);
			// Each tap builds a fresh RootSelection and controller; the one held in Container is
			// not presented and only records the result.
			var element = new RootSelection ( _inversion );
			element.RootChanged = OnRootChanged;
			// OnRootChanged runs first, dismissing the popup and reporting the root; setting
			// Inversion afterwards retitles the button without raising InversionChanged.
			element.RootInversionChanged = (rootInfo) => {
				OnRootChanged (rootInfo.Root);
				Inversion = rootInfo.Inversion;
			};

			ContextPickerViewController<RootSelection> viewController = new ContextPickerViewController<RootSelection> (element);

			_parent.PresentContextVC (viewController);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void btnInversion_TouchUpInside (object sender, EventArgs e)
		{
			_parent.View.EndEditing(true);
			// A new sheet on every tap holds fifteen localized entries; no cancel button is added,
			// so ButtonCount is 15.
			_inversionActionSheet = new UIActionSheet ();
			_inversionActionSheet.AddButton (_localization.Get("Inversions_1"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_2"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_3"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_4"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_5"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_6"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_7"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_8"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_9"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_10"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_11"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_12"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_13"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_14"));
			_inversionActionSheet.AddButton (_localization.Get("Inversions_15"));
			// Index 0 is drawn in the destructive style.
			_inversionActionSheet.DestructiveButtonIndex = 0;

			ClearInversionsSheet ();

			_inversionActionSheet.Style = UIActionSheetStyle.Default;
			_inversionActionSheet.ShowFromRect (Bounds, this, true );
			// The handler goes on this sheet only; _inversionActionSheet now refers to it, and
			// Clicked reads its ButtonCount.
			_inversionActionSheet.Clicked += inversionActionSheet_Clicked;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void inversionActionSheet_Clicked (object sender, UIButtonEventArgs e)
		{
			// With fifteen entries, the last one, index 14, is ignored: no title change and no
			// event.
			if (e.ButtonIndex == _inversionActionSheet.ButtonCount - 1)
				return;

			_inversion = (int) e.ButtonIndex;

			// Index 0 shows the none text; index n shows n + 1 followed by the inversion suffix,
			// so index 2 gives 3 plus the suffix.
			_btnInversion.SetTitle (e.ButtonIndex > 0 ? (e.ButtonIndex + 1) + _localization.Get("_inversion") : _localization.Get("Inversions_None"), UIControlState.Normal);

			if (InversionChanged != null)
				InversionChanged ((int)e.ButtonIndex);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ClearInversionsSheet ()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetButtonText (UIButton button, string text)
		{
			button.SetTitle (text, UIControlState.Normal);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void MovedToSuperview ()
		{
			// Same layout as LayoutSubviews: two halves of the width inside 10-point side margins.
			// A frame taller than 31 gets 31-point buttons set 10 points below centre: a 320×60
			// frame gives 150-wide buttons at x 10 and 160, at y 30 − 15.5 + 10 = 24.5. Otherwise
			// the buttons fill the height from y 0.
			nfloat btnHeightMax = 31;
			nfloat spaceSides = 10;
			nfloat avSpace = Frame.Width - (2 * spaceSides);
			nfloat avBtnSpace = avSpace / 2;

			nfloat btnHeight = Frame.Height;
			if (Frame.Height > btnHeightMax)
			{
				var offset = 10;
				btnHeight = btnHeightMax;
				nfloat center = Frame.Height / 2;
				_btnRoot.Frame = new CGRect (spaceSides, center - (btnHeightMax / 2) + offset, avBtnSpace, btnHeight);
				_btnInversion.Frame = new CGRect (spaceSides + avBtnSpace, center - (btnHeightMax / 2) + offset, avBtnSpace, btnHeight);
			}
			else
			{
				_btnRoot.Frame = new CGRect (spaceSides, 0, avBtnSpace, btnHeight);
				_btnInversion.Frame = new CGRect (spaceSides + avBtnSpace, 0, avBtnSpace, btnHeight);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void LayoutSubviews ()
		{
			// Only the root and inversion buttons are placed; the favourite button's frame is left
			// as it is.
			nfloat btnHeightMax = 31;
			nfloat spaceSides = 10;
			nfloat avSpace = Frame.Width - (2 * spaceSides);
			nfloat avBtnSpace = avSpace / 2;

			nfloat btnHeight = Frame.Height;
			if (Frame.Height > btnHeightMax)
			{
				var offset = 10;
				btnHeight = btnHeightMax;
				nfloat center = Frame.Height / 2;
				_btnRoot.Frame = new CGRect (spaceSides, center - (btnHeightMax / 2) + offset, avBtnSpace, btnHeight);
				_btnInversion.Frame = new CGRect (spaceSides + avBtnSpace, center - (btnHeightMax / 2) + offset, avBtnSpace, btnHeight);
			}
			else
			{
				_btnRoot.Frame = new CGRect (spaceSides, 0, avBtnSpace, btnHeight);
				_btnInversion.Frame = new CGRect (spaceSides + avBtnSpace, 0, avBtnSpace, btnHeight);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void Dispose (bool disposing)
		{
			// Base disposal runs first. Then the inversion callback is cleared and the root
			// handler unhooked, which matters for an owner's button that outlives this view.
			base.Dispose (disposing);

			InversionChanged = null;

			_btnRoot.TouchUpInside -= btnRoot_TouchUpInside;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnRootChanged(Semitone root)
		{
			// In favourite mode the flag is refreshed from the statistics service resolved from
			// the TinyIoC container.
			if (_mode == SelectorMode.RootAndFavourites)
				_btnFavourite.Selected = TinyIoCContainer.Current.Resolve<StatisticsService>().IsRootAddedToFavourites(root);
			Root = root;
			Container.Container.Root = root;
			// The owner's callback runs after the dismissal has been requested.
			_parent.DismissViewController(true, null);
			_rootChanged?.Invoke(root);
		}

        static UIImage _buttonHighlightedBackground;
        static UIImage ButtonHighlightedBackground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get
            {
                // Loaded once and shared by every selector; the 2-point caps keep the edges fixed
                // while the middle stretches.
                if (_buttonHighlightedBackground == null)
                    _buttonHighlightedBackground = UIImage.FromFile("Images/SelectorPressed.png")
                        .CreateResizableImage(new UIEdgeInsets(2, 2, 2, 2));

                return _buttonHighlightedBackground;
            }
        }
	}
}
