using UIKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using PianoCompanion.Controls;
using CoreGraphics;
using PianoCompanion.Engine;

namespace PianoCompanion.Screens
{
    [Register("Scales")]
    public sealed partial class Scales : BaseUIViewController, IScalesList, IDisposable
    {
        ScalesSplitView _container;
		UIButton _rootButton;
		Zendelix.Services.Semitone _root;
		bool _openDetails = true;
		bool _selectMode;
		Scale _autoSelectedScale;
		UITableView _scalesTable;

		public bool SelectMode { set { this._selectMode = value; } }

		public Scale SelectedScale { get { return this._autoSelectedScale; } }

		public void OnScaleChanged()
		{
			var handler = this.ScaleChanged;
			var scale = this.SelectedScale;
			if (handler != null && scale != null)
			{
				handler(this, new ScaleChangedEventAgrs(scale));
			}
		}

		public event EventHandler<ScaleChangedEventAgrs> ScaleChanged;

		public Zendelix.Services.Semitone RootNote { set { this._root = value; NSUserDefaults.StandardUserDefaults.SetString(value.Name, "ScalesRoot"); this.RefreshScales(); } }

		public Scale AutoSelectedScale { set { this._autoSelectedScale = value; } }

		private static bool UserInterfaceIdiomIsPhone
		{
			get
			{
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
			}
		}
        
        public new UINavigationController NavigationController
        {
            get
            {
                return base.NavigationController ?? this.SplitContainer.NavigationController;
            }
        }

		public override BaseSplitViewController SplitContainer
		{
			get { return this._container; }
		}
        
		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
		}

	   public override void UnbindEvents()
	    {
	        DataSource.FavouriteScalesChanged -= HandleFavouriteScalesChanged;
	    }

		void HandleFavouriteScalesChanged(object sender, EventArgs e)
		{
			DataSource.FavouriteScalesChanged -= HandleFavouriteScalesChanged;
			InvokeOnMainThread(delegate {
				this.RefreshScales();
                DataSource.FavouriteScalesChanged += HandleFavouriteScalesChanged;
			});
		}

        #region Navigation Bar
		private void CreateNavBarRightButtons()
		{
			if (this._openDetails)
			{
				var optionsSheet = new UIActionSheet(
				                             "Options",
				                             null,
				                             "Cancel",
				                             null,
				                             "Add custom scale"
				                            );
				optionsSheet.Clicked += AddCustomScaleDialogHandler;

				UIBarButtonItem uIBarButtonItem = null;
				uIBarButtonItem = new UIBarButtonItem(
				                                       "Help",
				                                       UIBarButtonItemStyle.Plain,
				                                       delegate(object sender, EventArgs e) { }
				                                      );

				UIBarButtonItem uIBarButtonItem1 = uIBarButtonItem;
				uIBarButtonItem = new UIBarButtonItem(
				                                       UIBarButtonSystemItem.Action,
				                                       delegate(object sender, EventArgs e)
				{
					optionsSheet.ShowFrom(base.NavigationItem.RightBarButtonItem, true);
				}
				                                      );
				UIBarButtonItem uIBarButtonItem2 = uIBarButtonItem;
				base.NavigationItem.RightBarButtonItems = new UIBarButtonItem[] { uIBarButtonItem1, uIBarButtonItem2 };
			}
		}

		private void AddCustomScaleDialogHandler(object sender, EventArgs e)
		{
			var args = e as UIButtonEventArgs;
			if (args != null && args.ButtonIndex == 0)
			{
				var controller = new CustomScaleViewController();
				controller.Closed = delegate {
					DataSource.IsFavouuterScaleListValid = false;
					this.RefreshScales();
				};
				controller.ShowFor(this.NavigationController);
			}
		}
        #endregion

		#region Life Cycle
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this._container = new ScalesSplitView(Scales.UserInterfaceIdiomIsPhone);
			this._container.SelectMode = false;
			this._container.DetailsViewController = new ScaleInfo { ShowSelector = true };
			this.AddChildViewController(this._container);
			this._container.View.Frame = this.View.Bounds;
			this.View.AddSubview(this._container.View);
            
			var list = new UITableViewController();
			this._container.LeftViewController = list;
			this.tvChords = list.TableView;
			this._scalesTable.Source = new ScalesSource(this);
			this._rootButton = new UIButton();
			this._rootButton.TouchUpInside += (sender, e) => this.ShowRoots();
			this.View.AddSubview(this._rootButton);
			var saved = NSUserDefaults.StandardUserDefaults.StringForKey("ScalesRoot");
			this._root = Array.Find(Zendelix.Services.Semitone.Values, o => o.Name == saved) ?? Zendelix.Services.Semitone.C;
			DataSource.FavouriteScalesChanged += HandleFavouriteScalesChanged;
			NavigationItem.Title = "Scales Dictionary";
			UpdateLayout();
			CreateNavBarRightButtons();
			RefreshScales();
			if (this._autoSelectedScale != null)
			{
				Console.WriteLine("AutoSelected scale: {0}", this._autoSelectedScale);
				var scales = DataSource.Scales;
				int i = scales.IndexOf(this._autoSelectedScale);
				this.HandleRowSelected(this._autoSelectedScale, NSIndexPath.FromRowSection(i, 0));
			}
		}

		public void HandleRowSelected(Scale scale, NSIndexPath indexPath)
		{
			this._container.AutoSelectedScale = scale;
		}
        #endregion

        public override void ViewWillLayoutSubviews()
		{
			if (IsViewLoaded)
			{
				UpdateLayout();
				base.ViewWillLayoutSubviews();
			}
		}

		private nfloat FullWidth { get { return this._container.View.Bounds.Width; } }

		private void UpdateLayout()
		{
			this._container.View.Frame = new CGRect(0f, 0f, this._container.View.Frame.Width, this.View.Bounds.Height);
		}
        
		#region Refresh / Select
		public void RefreshScales(bool selectMode = false)
		{
			DataSource.Scales = new List<Scale>();
			ChordService.AvailableScales(DataSource.Scales, this._root);
			this._rootButton.SetTitle("Root: " + this._root.Name, UIControlState.Normal);
			this._scalesTable.ReloadData();
		}

		/// <summary>The roots to choose from, in an action sheet.</summary>
		void ShowRoots()
		{
			var roots = Zendelix.Services.Semitone.NotesWithSharps.Concat(Zendelix.Services.Semitone.NotesWithFlats).Distinct().ToArray();
			var sheet = new UIActionSheet("Root");
			foreach (var root in roots)
				sheet.AddButton(root.Name);
			sheet.Clicked += (sender, e) => {
				if (e.ButtonIndex < roots.Length)
					this.RootNote = roots[e.ButtonIndex];
			};
			sheet.ShowInView(this.View);
		}

		/// <summary>The favourite scales first, then the scales of the root.</summary>
		sealed class ScalesSource : UITableViewSource
		{
			readonly Scales _owner;

			public ScalesSource(Scales owner)
			{
				_owner = owner;
			}

			List<Scale> Favourites { get { return DataSource.Scales.Where(o => DataSource.ScaleService.FavouriteScales.Any(f => f.Id == o.Id)).ToList(); } }

			List<Scale> Section(nint section) { return section == 0 && Favourites.Count > 0 ? Favourites : DataSource.Scales; }

			public override nint NumberOfSections(UITableView tableView) { return Favourites.Count > 0 ? 2 : 1; }

			public override nint RowsInSection(UITableView tableview, nint section) { return Section(section).Count; }

			public override string TitleForHeader(UITableView tableView, nint section) { return Section(section) == DataSource.Scales ? "All scales" : "Favourites"; }

			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				var scale = Section(indexPath.Section)[(int)indexPath.Row];
				var cell = new UITableViewCell(UITableViewCellStyle.Subtitle, "Scale");
				cell.TextLabel.Text = scale.Name;
				cell.DetailTextLabel.Text = string.Join(" ", scale.NoteNames);
				return cell;
			}

			public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
			{
				_owner.HandleRowSelected(Section(indexPath.Section)[(int)indexPath.Row], indexPath);
			}
		}
		#endregion

        #region Memory Management
		protected override void Dispose(bool disposing)
		{
			this._container.Dispose();
			this.ReleaseDesignerOutlets();
			base.Dispose(disposing);
		}
        
		[Outlet]
		UITableView tvChords
		{
			set
			{
				this._scalesTable = value;
			}
		}

		private void ReleaseDesignerOutlets()
		{
		}
        #endregion

	}
}
