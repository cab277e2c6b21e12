/*
 * Lists scales for the chosen root in a table on the left of a ScalesSplitView and shows the
 * tapped scale's details on the right. ViewDidLoad builds the split view and takes its left table
 * through the tvChords outlet setter. It adds two help rows, creates the RootSelector whose
 * changes call RefreshScales, and subscribes to favourite changes. RefreshScales rebuilds
 * DataSource.Scales for the root, stores that root in settings and fills three sections. Each
 * row's Selected callback passes its scale to HandleRowSelected, which sets it on the split view.
 */
using UIKit;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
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
		RootSelector _rootSelector;
		bool _openDetails = true;
		bool _selectMode;
		Scale _autoSelectedScale;
		UITableView _scalesTable;
		SectionTable _sections;
		TableSection _helpRows;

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

		public Zendelix.Services.Semitone RootNote { set { this._rootSelector.SetRootNote(value); } }

		public Scale AutoSelectedScale { set { this._autoSelectedScale = value; } }

		private static bool UserInterfaceIdiomIsPhone
		{
			get
			{
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
			}
		}
        
        /// <summary>
        /// Falls back to the split container's navigation controller when this screen is not itself
        /// on a navigation stack.
        /// </summary>
        public override UINavigationController NavigationController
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
			this.DisposeViews();
			base.DidReceiveMemoryWarning();
		}

	   public override void UnbindEvents()
	    {
	        DataSource.FavouriteScalesChanged -= HandleFavouriteScalesChanged;
	    }

		/// <summary>
		/// The handler unsubscribes before refreshing and subscribes again only after the refresh
		/// on the main thread. A FavouriteScalesChanged raised during RefreshScales or
		/// ConfigNavBarButtons therefore does not re-enter it.
		/// </summary>
		void HandleFavouriteScalesChanged(object sender, EventArgs e)
		{
			DataSource.FavouriteScalesChanged -= HandleFavouriteScalesChanged;
			InvokeOnMainThread(delegate {
				this.RefreshScales();
				ConfigNavBarButtons();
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
				                             LocalizationService.GetMessage("Cancel"),
				                             null,
				                             LocalizationService.GetMessage("Add custom scale")
				                            );
				optionsSheet.Clicked += AddCustomScaleDialogHandler;

				UIBarButtonItem helpButton = new UIBarButtonItem(
				                                       "Help".LocalizedString(),
				                                       UIBarButtonItemStyle.Plain,
				                                       delegate(object sender, EventArgs e) { }
				                                      );

				UIBarButtonItem actionButton = new UIBarButtonItem(
				                                       UIBarButtonSystemItem.Action,
				                                       delegate(object sender, EventArgs e)
				{
					optionsSheet.ShowFrom(base.NavigationItem.RightBarButtonItem, true);
				}
				                                      );
				base.NavigationItem.RightBarButtonItems = new UIBarButtonItem[] { helpButton, actionButton };
			}
		}

		/// <summary>
		/// Only button index 0 opens the custom scale editor. When the editor closes, the favourite
		/// list is marked invalid and the table is rebuilt so a new scale shows up.
		/// </summary>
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
			// The outlet setter stores the table in _scalesTable, which the following lines and
			// RefreshScales rely on.
			this.tvChords = list.TableView;
            
			var item = new UITableViewRow().ToSectionTable();
			var section = item.Sections[0];
			this._scalesTable.TableHeaderView = null;
			this._scalesTable.TableFooterView = null;
			this._scalesTable.Source = item.Table.Source;
			section.AddNew(new SectionHolderData
			{
				Text = "Scale Naming Conventions".LocalizedString(),
				GroupText = "All scales:",
				BadgeValue = "."
			}).AddNew(new SectionHolderData
			{
				Text = "TechnicalDetails".LocalizedString(),
				GroupText = "Technical Details",
				BadgeValue = "."
			});
			this._scalesTable.Source = item.Table.Source;
			this._sections = item;
			this._helpRows = section;
            View.SetCommonBackgroundColor();
			// The root selector must exist before RootNote is set and RefreshScales runs, since
			// both go through it; every root change refreshes the list.
			this._rootSelector = new RootSelector(btnRootSelector, _scalesTable, lblClear, newRoot => this.RefreshScales(), this);
			this.RootNote = MainServices.mainServices.Settings.LastRootSemitoneForScales;
			DataSource.FavouriteScalesChanged += HandleFavouriteScalesChanged;
			NavigationItem.Title = "Main_Scales".LocalizedString();
			UpdateLayout();
			CreateNavBarRightButtons();
			ConfigNavBarButtons();
			RefreshScales();
			// A scale assigned through AutoSelectedScale before the view loaded is shown now.
			// HandleRowSelected reads only the scale, not the index path, so a -1 from IndexOf
			// still shows it.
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
			// Layout is skipped until the view is loaded, because UpdateLayout uses the container
			// and table created in ViewDidLoad.
			if (IsViewLoaded)
			{
				UpdateLayout();
				base.ViewWillLayoutSubviews();
			}
		}

		private nfloat FullWidth { get { return this._container.View.Bounds.Width; } }

		/// <summary>
		/// The container keeps its width and is moved down by the top padding plus the nav bar
		/// adjustment, losing that much height. For example, a 600-point view with 20 points of
		/// padding and 44 of adjustment puts it at y 64 with height 536.
		/// </summary>
		private void UpdateLayout()
		{
            SetCommonBackground(_scalesTable);

			nfloat topPadding = GetTopContentPadding();

			this._container.View.Frame = new CGRect(0f, topPadding + this.CurrentNavBarAdjustment, this._container.View.Frame.Width, this.View.Bounds.Height - topPadding - this.CurrentNavBarAdjustment);
		}
        
		#region Refresh / Select
		/// <summary>
		/// Example: a root with three scales, one of them a favourite (matched by Id), gives a
		/// one-row Favourites section, then the two help rows, then all three scales.
		/// </summary>
		public void RefreshScales(bool selectMode = false)
		{
			DataSource.Scales = new List<Scale>();
			ChordService.AvailableScales(DataSource.Scales, this._rootSelector.Container.Container.Root);
			MainServices.mainServices.Settings.LastRootSemitoneForScales = this._rootSelector.Container.Container.Root;
			// The favourites first, then the scales of the root under the help rows' "All scales:".
			this._sections.Sections.Clear();
			this._sections.Sections.Add(ScaleRows("Favourites", DataSource.Scales.Where(scale => DataSource.ScaleService.FavouriteScales.Any(f => f.Id == scale.Id))));
			this._sections.Sections.Add(this._helpRows);
			this._sections.Sections.Add(ScaleRows("All scales:", DataSource.Scales));
			this._scalesTable.ReloadData();
		}

		/// <summary>
		/// BadgeValue is the scale's note names joined by spaces, so notes C, D and E give "C D E".
		/// Each row's Selected closure holds its own scale.
		/// </summary>
		TableSection ScaleRows(string group, IEnumerable<Scale> scales)
		{
			var rows = new TableSection();
			foreach (var scale in scales)
				rows.AddNew(new SectionHolderData { Text = scale.Name, GroupText = group, BadgeValue = string.Join(" ", scale.NoteNames), Selected = path => this.HandleRowSelected(scale, path) });
			return rows;
		}
		#endregion

        #region Memory Management
		protected override void Dispose(bool disposing)
		{
			// The null-conditional covers disposal before ViewDidLoad has created the container.
			this._container?.Dispose();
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

		public sealed class PickerViewModelEx : PickerViewModel
		{
			private Scales _scales;
			public override void Selected(UIPickerView picker, nint row, nint component)
			{
			}
		}
	}
}
