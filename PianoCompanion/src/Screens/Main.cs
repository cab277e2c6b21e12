/*
 * Builds the main menu. A full-screen background sits behind a scroll view covering the left half,
 * which holds a row of social, rating and share buttons plus one drawn cell per feature.
 * ViewDidLoad creates these views, fills the menu through InitButtons and applies bindings later.
 * If the user is not signed in with Facebook, it also blocks the screen while account settings
 * load. AlignCells places the cells in two columns by always filling the shorter one. A tap on a
 * cell reaches MenuCellClickHandler through the cell's Click event.
 */
namespace PianoCompanion.Screens
{
	using CoreGraphics;
	using Foundation;
	using Zendelix.Helper;
	using Zendelix.Services;
	using PianoCompanion.Engine.Services;
	using PianoCompanion.Helper;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using UIKit;
	using global::Zendelix.Controls;
	using Zendelix.Managers;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Main menu controller.
	/// </summary>
	[Register("Main")]
	public sealed class Main : BaseUIViewController
	{
		#region Fields

		/// <summary>
		/// Identifies each menu cell. AddMenuItem finds the value by matching the cell text against
		/// the enum descriptions, and the value is the key looked up in _controllers when a cell is
		/// tapped.
		/// </summary>
		public enum MenuItemType
		{
			[Description("Chords Dictionary")] ChordLookup = 1,
			[Description("Reverse Chord Lookup")] ReverseChordLookup = 2,
			[Description("Scales Dictionary")] ScaleLookup = 3,
			[Description("Reverse Scale Lookup")] ReverseScaleLookup = 4,
			[Description("Your Song Folders")] UserLibrary = 5,
			[Description("Settings")] Settings = 6,
			[Description("About")] About = 7,
			[Description("Full Version")] FullVersion = 8,
			[Description("Rate")] Rate = 9,
			Facebook = 10,
			Twitter = 11,
			[Description("Circle of Fifths & Fourths")] CircleOfFifths = 12,
			[Description("Chord Progressions")] ChordProgression = 13,
			Zendelix = 14,
			[Description("Share")] Share = 15,
			[Description("Piano")] Piano = 16,
			[Description("Quiz")] Quiz = 17
		}

		/// <summary>
		/// Table view main. Not used.
		/// </summary>
		[Outlet]
		UITableView tvMain
		{
			set
			{
				_tvMain = value;
			}
		}

		private UITableView _tvMain;

		private static Main _instance;

		/// <summary>
		/// Chooses between the animated reveal and the immediate one at the end of AlignCells.
		/// </summary>
		private bool _isLoaded;

		private UIScrollView _container;

		private Dictionary<MenuItemType, UIViewController> _controllers;

		private UIActivityViewController activityViewController;

		private UIPopoverController popoverController;

		private UIImageView background;

		private List<MainMenuCell> cells;

		private MainMenuCell _shareCell;

		private IAdProvider _adProvider;

		/// <summary>
		/// Overlay that blocks the screen while account settings load on a start without Facebook
		/// sign-in. ViewDidLoad hides it once the load has finished.
		/// </summary>
		private LoadingOverlay _firstStartLoading;
		#endregion

		void ReleaseDesignerOutlets()
		{
			if (_tvMain != null)
			{
				_tvMain.Dispose();
				_tvMain = null;
			}
		}

		#region Instantiation

		#endregion

		#region Properties

		public static Main Instance
		{
			set
			{
				_instance = value;
			}
		}

		/// <summary>The current track was changed since a song kept it.</summary>
		public bool HasUnsavedSong => TrackManager.Track.IsDirty;

		public bool IsLoaded
		{
			set
			{
				_isLoaded = value;
			}
		}

		public UIScrollView Container
		{
			set
			{
				_container = value;
			}
		}
		#endregion

		public sealed override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
		}

		#region Actions

		private void SendFeedback(object sender, EventArgs e)
		{
		}

		void Help(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Widening the view by one point changes its frame, which makes UIKit lay it out again.
		/// The growth accumulates: a 320-point view becomes 321 after ViewWillAppear and 322 after
		/// ViewDidAppear.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			if (View != null)
			{
				View.Frame = new CGRect(View.Frame.Location, new CGSize(View.Frame.Size.Width + 1, View.Frame.Size.Height));
			}
		}
		#endregion

		#region Overrides


		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override async void ViewDidLoad()
		{


			SE.Instance.UserPreferences.AddedWordsCount = 0;

			background = new UIImageView
			{
				Frame = UIScreen.MainScreen.Bounds,
				ContentMode = UIViewContentMode.ScaleAspectFill
			};
			background.Image = UIImage.FromBundle("b");
			View.BackgroundColor = Workspace.PaperColor;
			View.AddSubview(background);

			Main.Instance = this;

			_container = new UIScrollView
			{

				AutoresizingMask = (UIViewAutoresizing.FlexibleRightMargin),


			};
			var screenSize=Workspace.ScreenSize;
			// The container takes the left half of the screen, less 20 points of height. A 768 by
			// 1024 screen gives a 384 by 1004 container.
			_container.Frame = new CGRect(0, 0, screenSize.Width / 2, screenSize.Height-20);
			

			var fbButton = new UIButton();
			fbButton.SetImage(UIImage.FromBundle("Images/fb"), UIControlState.Normal);
			fbButton.SetImage(UIImage.FromBundle("Images/fb_pressed"), UIControlState.Highlighted);
			// Toolbar buttons are 40-point squares at y 25, placed 50 points apart starting at x
			// 10. The hidden feedback and help buttons both sit at x 260.
			fbButton.Frame = new CGRect(10, 25, 40, 40);
			// Each toolbar button runs its handler once, on a completed tap.
			fbButton.AddTarget((sender, args) =>
			{
				UIApplication.SharedApplication.OpenUrl(new NSUrl(AppSettings.Vars.FacebookAddress));
			}, UIControlEvent.TouchUpInside);
			_container.AddSubview(fbButton);

			var twButton = new UIButton();
			twButton.SetImage(UIImage.FromBundle("Images/tw"), UIControlState.Normal);
			twButton.SetImage(UIImage.FromBundle("Images/tw_pressed"), UIControlState.Highlighted);
			twButton.Frame = new CGRect(60, 25, 40, 40);

			twButton.AddTarget((sender, args) =>
			{
				UIApplication.SharedApplication.OpenUrl(new NSUrl(AppSettings.Vars.TwitterAddress));
			}, UIControlEvent.TouchUpInside);
			_container.AddSubview(twButton);


			var workspace = SE.Instance;

			var rateButton = new UIButton();
			rateButton.SetImage(UIImage.FromBundle("Images/rate"), UIControlState.Normal);
			rateButton.SetImage(UIImage.FromBundle("Images/rate_pressed"), UIControlState.Highlighted);
			rateButton.Frame = new CGRect(110, 25, 40, 40);

			rateButton.AddTarget((sender, args) =>
			{
				workspace.Track("go to ratings");

				UIApplication.SharedApplication.OpenUrl(new NSUrl(AppSettings.Vars.ItunesAppAddress));
			}, UIControlEvent.TouchUpInside);
			_container.AddSubview(rateButton);

			var shareButton = new UIButton();
			shareButton.SetImage(UIImage.FromBundle("Images/share2"), UIControlState.Normal);
			shareButton.SetImage(UIImage.FromBundle("Images/share2_pressed"), UIControlState.Highlighted);
			shareButton.Frame = new CGRect(160, 25, 40, 40);
			shareButton.AddTarget((sender, args) =>
			{
				ShowShareDialog();
			}, UIControlEvent.TouchUpInside);

			_container.AddSubview(shareButton);

			var btnAppleStore = new UIButton();
			btnAppleStore.SetImage(UIImage.FromBundle("zendelix_ico"), UIControlState.Normal);
			btnAppleStore.Frame = new CGRect(210, 25, 40, 40);
			btnAppleStore.AddTarget((sender, args) =>
			{
				UIApplication.SharedApplication.OpenUrl(new NSUrl(AppSettings.Vars.ZendelixItunesAppAddress));
			}, UIControlEvent.TouchUpInside);
			_container.AddSubview(btnAppleStore);

			var btnFeedback = new UIButton();
			btnFeedback.Frame = new CGRect(260, 25, 40, 40);
			btnFeedback.SetImage(UIImage.FromBundle("feedback"), UIControlState.Normal);
			btnFeedback.Hidden = true;
			btnFeedback.AddTarget((sender, args) =>
			{
				SendFeedback(sender, args);
			}, UIControlEvent.TouchUpInside);
			_container.AddSubview(btnFeedback);

			var btnHelp = new UIButton();
			btnHelp.SetImage(UIImage.FromBundle("help"), UIControlState.Normal);
			btnHelp.Frame = new CGRect(260, 25, 40, 40);
			btnHelp.Hidden = true;
			btnHelp.AddTarget((sender, args) =>
			{
				Help(sender, args);
			}, UIControlEvent.TouchUpInside);

			_container.AddSubview(btnHelp);

			View.AddSubview(_container);
			_controllers = new Dictionary<MenuItemType, UIViewController>();
			_controllers[MenuItemType.Piano] = new PianoRoll();
			_controllers[MenuItemType.ChordLookup] = new Chords();
			_controllers[MenuItemType.ScaleLookup] = new Scales();
			_controllers[MenuItemType.CircleOfFifths] = new CircleOfFifths();
			_controllers[MenuItemType.ReverseScaleLookup] = new ReverseScales();
			_controllers[MenuItemType.ReverseChordLookup] = new ReverseChords();
			_controllers[MenuItemType.UserLibrary] = new UserLibrary(false);
			_controllers[MenuItemType.ChordProgression] = new PianoCompanion.Screens.ChordProgression.ChordProgressionSplitView();

			// Must run after _container exists, because the cells are added to it as subviews.
			InitButtons();

			Scheduler.ScheduleOnUIThread(() =>
			{
				Cirrious.MvvmCross.Binding.BindingContext.MvxBind.MvxApplyBindings(this);
			}, 100);

			// Only a user not signed in with Facebook sees the overlay and waits for the account
			// settings to load.
			if (!DIContainer.Resolve<IZendelixManager>().FbSignedIn())
			{
				new NSObject().InvokeOnMainThread(() =>
				{
					if (this.View != null)
						this.View.UserInteractionEnabled = false;
					// Inside a BaseMvxViewController, the overlay goes on the parent's view so it
					// covers the whole screen. Otherwise it goes on the menu's own view.
					var superview = (this.ParentViewController is BaseMvxViewController) ? this.ParentViewController.View : this.View;
					_firstStartLoading = new LoadingOverlay(new CGRect(0f,0f,superview.Frame.Width,superview.Frame.Height)) { MessageText = "Connecting to Your Zendelix Account".Localized() };
					superview.AddSubview(_firstStartLoading);
				});
				// A failed load is reported and not rethrown. The block below therefore always
				// runs, removing the overlay and re-enabling touches.
				try
				{
					await DIContainer.Resolve<ISettingsManager>().LoadZendelixSettings();
				}
				catch (Exception ex)
				{
					workspace.ReportError(ex);
				}
				new NSObject().InvokeOnMainThread(() =>
				{
					if (_firstStartLoading != null)
						_firstStartLoading.Hide();
					if (this.View != null)
						this.View.UserInteractionEnabled = true;
				});
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void ViewWillDisappear(bool animated)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
			this.Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override async void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);

			IsLoaded = true;
			this.Refresh();

			// From this point on, UIKit calls made off the main thread raise an exception instead
			// of passing unnoticed.
			UIApplication.CheckForIllegalCrossThreadCalls = true;

			Logger.LogEvent("main appear");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitButtons()
		{
			cells = new List<MainMenuCell>();
			AddMenuItem("Rate".Localized(), Elements.GetImage(Elements.icon_star, 33));

			AddMenuItem("Chord Progressions".Localized(), Elements.GetImage(Elements.icon_chord_progression, 33));

			AddMenuItem("Quiz".Localized(), Elements.GetImage(Elements.icon_quiz, 33));
			AddMenuItem("Your Song Folders".Localized(), Elements.GetImage(Elements.icon_user_library, 33));
			AddMenuItem("Chords Dictionary".Localized(), Elements.GetImage(Elements.icon_chords_dictionary, 33));

			AddMenuItem("Scales Dictionary".Localized(), Elements.GetImage(Elements.icon_scales_dictionary, 33));

			AddMenuItem("Reverse Chord Lookup".Localized(), Elements.GetImage(Elements.icon_reverse_chord_lookup, 33));

			AddMenuItem("Reverse Scale Lookup".Localized(), Elements.GetImage(Elements.icon_reverse_scale_lookup, 33));

			AddMenuItem("Circle of Fifths & Fourths".Localized(), Elements.GetImage(Elements.icon_circle_of_fifths, 33));
			AddMenuItem("Piano".Localized(), Elements.GetImage(Elements.icon_piano2, 33));
			AddMenuItem("Settings".Localized(), Elements.GetImage(Elements.icon_settings, 33));
			AddMenuItem("About".Localized(), Elements.GetImage(Elements.icon_aboutus, 33));
			AddMenuItem("Full Version".Localized(), Elements.GetImage(Elements.icon_unlock, 33));

			// The Share cell is built directly with MenuItemType.Share instead of through the
			// description lookup in AddMenuItem, and is also kept in _shareCell. Its icon function
			// calls Elements.GetImage each time it is invoked.
			cells.Add(_shareCell = new MainMenuCell(MenuItemType.Share, "Share".Localized(), size => Elements.GetImage(Elements.icon_share3, 33), new UITouchEventArgs(MenuCellClickHandler)));

			// Iterating over a copy lets cells be removed from the list inside the loop without
			// breaking the enumeration.
			foreach (var cell in cells.ToArray())
			{
				if (PianoCompanion.Engine.Services.RateManager.Instance.IsCellRemoved(cell.Type))
				{
					cells.Remove(cell);
					cell.Dispose();
				}
				else
				{
					_container.AddSubview(cell);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateLayout()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public async void TryShowAdInMenu ()
		{
			// Checks StartMenu ad availability before calling TryShowAd, which resolves the
			// provider and checks availability again before showing.
			if (await DIContainer.Resolve<IAdProvider>().AdsAvailable (PopupAdPlacement.StartMenu))
				TryShowAd (PianoCompanion.Engine.Services.ProductType.TriadDictionary);		
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public async void TryShowAd(PianoCompanion.Engine.Services.ProductType type)
		{
			_adProvider = SE.Instance.Resolve<IAdProvider>();

			var adAvailable = await _adProvider.AdsAvailable(PopupAdPlacement.StartMenu);
			if (adAvailable)
			{
				_adProvider.ShowAd(PopupAdPlacement.StartMenu,DIContainer.Resolve<IAdActivityProvider>().GetCurrentActivity());
			}
		}

		private void MenuCellClickHandler(object sender, EventArgs e)
		{
			var source = (MainMenuCell)sender;

			_adProvider = SE.Instance.Resolve<IAdProvider>();

			Logger.LogEvent("Clicked " + source.Type);

			switch (source.Type)
			{
				case MenuItemType.Rate:
					SE.Instance.Track("go to ratings");
					UIApplication.SharedApplication.OpenUrl(new NSUrl(AppSettings.Vars.ItunesAppAddress));
					return;
				case MenuItemType.Share:
					ShowShareDialog();
					return;
				case MenuItemType.FullVersion:
					RedirectToFull(this);
					return;
			}

			UIViewController screen;

			if (!_controllers.TryGetValue(source.Type, out screen))
			{
				return;
			}
			NavigationController.PushViewController(screen, true);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AlignCells()
		{
			cells.ForEach(n => n.Hidden = false);

			var container = _container;

			var gap = 0f;

			// The height of the taller column, filled as the loop below fills them. With gap 0 and
			// 14 cells of 80 points, each column holds 7 and this gives 560.
			var columns = new double[2];
			foreach (var cell in cells.OrderBy(n => n.Frame.Width))
				columns[columns[0] < columns[1] ? 0 : 1] += cell.Frame.Height + gap;
			var fullHeight = columns.Max() - gap;

			// The top centres that height vertically, but never above the bottom of the toolbar
			// (its 40-point buttons at y 25). A 748-point container with 560 points gives a top of 94.
			var top = Math.Max((container.Frame.Height - fullHeight) / 2F, 65);

			if (top + fullHeight > container.Frame.Height)
			{
				// When the columns don't fit, the scroll height reaches their bottom.
				container.ContentSize = new CGSize(container.Frame.Width, top + fullHeight);
			}

			// OrderBy is stable, so cells of equal width keep their creation order.
			var orderedCells = cells.OrderBy(n => n.Frame.Width);

			var cellBottom = new double[2] { top, top };

			foreach (var cell in orderedCells)
			{
				var halfWidth = container.Frame.Width / 2F;

				// Each cell joins the column whose bottom is nearer the top. The strict comparison
				// sends ties to the right, so with equal heights the first cell goes right, the
				// second left, and so on.
				if (cellBottom[0] < cellBottom[1])
				{
					// Each cell is centred in its half. In a 384-point container with 150-point
					// cells, the left column starts at x 21 and the right at x 213.
					cell.Frame = new CGRect((halfWidth - cell.Frame.Width) / 2F, cellBottom[0], cell.Frame.Width, cell.Frame.Height);
					cellBottom[0] = cell.Frame.Bottom + gap;
				}
				else
				{
					cell.Frame = new CGRect(halfWidth + (halfWidth - cell.Frame.Width) / 2F, cellBottom[1], cell.Frame.Width, cell.Frame.Height);
					cellBottom[1] = cell.Frame.Bottom + gap;
				}
				cell.Alpha = 1;

			}

			// When loaded, the cells fade in over 2.7 seconds. After the animation, the app-rating
			// prompt is awaited and then a menu ad is offered.
			if (_isLoaded)
			{

				UIView.Animate(2.7,
					() => cells.ForEach(n => { n.Alpha = 1; }),
					async () =>
					{
						await SE.Instance.UserPreferences.TryToShowAppRate();


						TryShowAdInMenu();

					});
			}
			else
			{

				cells.ForEach(n => { n.Alpha = 1; });

			}

		}

		/// <summary>
		/// The menu type comes from matching text against the enum descriptions. The icon function
		/// ignores its size argument and always returns the image passed in.
		/// </summary>
		private void AddMenuItem(string text, UIImage image)
		{
			var item = new MainMenuCell(EnumHelper<MenuItemType>.ParseByDescription(text), text, size => image,
																  new UITouchEventArgs(MenuCellClickHandler));
			cells.Add(item);
		}

		protected void ShowShareDialog()
		{
			activityViewController = new UIActivityViewController(new NSObject[] { new NSUrl(AppSettings.Vars.ItunesAppAddress) }, null);
			if (IsIphone)
			{
				PresentViewController(activityViewController, true, null);
				return;
			}
			popoverController = new UIPopoverController(activityViewController);
			popoverController.PresentFromRect(_shareCell.Frame, _container, UIPopoverArrowDirection.Any, true);
		}

		/// <summary>
		/// On the main thread, hides the first LoadingOverlay among the app delegate window's
		/// subviews. If none is present, the null result makes Hide throw, and that exception is
		/// reported instead of escaping.
		/// </summary>
		public static void OpenPackage(int id, string name = null)
		{
			new NSObject().InvokeOnMainThread(() =>
			{


				try
				{
					((LoadingOverlay)UIApplication.SharedApplication.Delegate
						.GetWindow().Subviews.FirstOrDefault((view) => view.GetType() == typeof(LoadingOverlay))).Hide();

				}
				catch (Exception ex)
				{
					DIContainer.Resolve<Workspace>().ReportError(ex);
				}
			});
		}

		public sealed override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
		{
			base.DidRotate(fromInterfaceOrientation);

			Logger.LogEvent(string.Format("Rotate: {0}", UIDevice.CurrentDevice.Orientation));

			// The condition is always true, so every rotation triggers Refresh whatever the new
			// orientation.
			if (UIDevice.CurrentDevice.Orientation.IsPortrait() || true)
			{
				this.Refresh();
			}
		}

		public sealed override void ViewDidLayoutSubviews()
		{
			base.ViewDidLayoutSubviews();
			AlignCells();
		}
		#endregion

		#region Inner types
		/// <summary>
		/// A menu entry that draws its own background, icon and text, and raises Click when a touch
		/// on it ends.
		/// </summary>
		public sealed class MainMenuCell : UIView
		{
			#region fields


			#region properties

			public MenuItemType Type { get { return _type; } set { _type = value; } }

			public string Text { set { _text = value; } }

			public string UpperText { set { _upperText = value; } }


			#endregion
			#endregion

			#region methods
			/// <summary>
			/// Paints the whole cell in CellColor, then draws the icon 10 points from the right
			/// edge, centred vertically. An 80-point-high cell with an IconSize of 40 places the
			/// icon at y 20.
			/// </summary>
			public sealed override void Draw(CGRect rect)
			{
				var context = UIGraphics.GetCurrentContext();

				context.SetFillColor(Workspace.CellColor.CGColor);

				context.FillRect(new CGRect(0f, 0f, Frame.Width, Frame.Height));

				context.SetFillColor(Workspace.TextColor.CGColor);

				var upperTextFont = UIFont.BoldSystemFontOfSize(Workspace.HeaderFontSize);
				var textFont = UIFont.BoldSystemFontOfSize(Workspace.HeaderFontSize);

				var iconImage = Helper.Elements.GetImage(icon, Workspace.IconSize);
				var iconRect = new CGRect(Frame.Width - Workspace.IconSize - 10, Frame.Height / 2 - Workspace.IconSize / 2, Workspace.IconSize, Workspace.IconSize);

				if (iconImage != null)
					context.DrawImage(iconRect, iconImage.CGImage);

				var upperText = "";
				if (!string.IsNullOrEmpty(_upperText))
					upperText = _upperText;
				context.SetFillColor(Workspace.TextColor.CGColor);

				context.DrawString(upperText, new CGRect(rect.Left + 10, rect.Top + 4, rect.Width, 30), upperTextFont);
				// The main text box is 40 points tall and starts 20 points above the middle, which
				// centres it vertically. The upper text sits 4 points from the top.
				context.DrawString(_text, new CGRect(rect.Left + 10, rect.Height / 2 - 20, rect.Width, 40), textFont);
			}


			#region Touches

			public sealed override void TouchesBegan(NSSet touches, UIEvent evt)
			{
				SetNeedsDisplay();
				base.TouchesBegan(touches, evt);
			}

			public sealed override void TouchesCancelled(NSSet touches, UIEvent evt)
			{
				SetNeedsDisplay();
				base.TouchesCancelled(touches, evt);
			}

			public sealed override void TouchesEnded(NSSet touches, UIEvent evt)
			{
				if (Click != null)
				{
					// Click fires with null EventArgs on every touch end, wherever the finger was
					// lifted.
					Click(this, null);
				}

				SetNeedsDisplay();
				base.TouchesEnded(touches, evt);
			}

			public event EventHandler Click;
			#endregion

			#endregion

			#region Ctor

			/// <summary>
			/// A cell starts at Workspace.MenuCellWidth by MenuCellHeight. A header adds 20 points
			/// of height for the upper text line.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public MainMenuCell(MenuItemType type, string text, Func<nfloat, UIImage> getIcon, EventHandler clickHandler, string header = null)
				: base(new CGRect(0, 0, Workspace.MenuCellWidth, Workspace.MenuCellHeight))
			{
				UserInteractionEnabled = true;
				BackgroundColor = UIColor.Clear;

				UpperText = header;
				if (header != null)
				{
					Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, Frame.Height + 20);
				}

				icon = getIcon;
				_type = type;
				_text = text;


				Click += clickHandler;
			}
			#endregion

			private string _upperText;

			private Func<nfloat, UIImage> icon;

			private MenuItemType _type;

			private string _text;
		}
		#endregion
	}
}
