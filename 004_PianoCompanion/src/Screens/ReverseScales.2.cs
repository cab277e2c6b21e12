using System;
using Foundation;
using UIKit;
using

 MonoTouch.Dialog;
using PianoCompanion.Modules.iOS;
using Zendelix.Dto;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens;

namespace PianoCompanion.Screens
{
	public sealed class ReverseScales : BaseUIViewController
	{

        public sealed class ReverseScalesDialog: BaseDialogViewController
        {
            public string LastSearch { 
				set
				{
					SearchBox.Changed -= SearchBoxChanged;
					SearchBox.Text = String.IsNullOrEmpty(value) ? Textes.FilterRootSelectorElement : value;
					SearchBox.Changed += SearchBoxChanged;
				}
			}
			
			public ReverseScalesDialog(ReverseScales c): base(UITableViewStyle.Plain, null)
			{

			}
			
			public override void ViewDidLoad()
			{
				base.ViewDidLoad();
				ScaleItemElement.RegisterClassForCellReuse (TableView);
				this.NavigationItem.HidesBackButton = true;
                
				SearchBox.EditingDidBegin += (sender, e) => 
				{
					if (SearchBox.Text == Textes.FilterRootSelectorElement) {
						SearchBox.Text = String.Empty;
						SearchBox.TextColor = OwnerTheme.Current.CommonTextColor;
					}
				};
				SearchBox.EditingDidEnd += (sender, e) => 
				{
					if (string.IsNullOrEmpty(SearchBox.Text)) {
						SearchBox.Text = Textes.FilterRootSelectorElement;
						SearchBox.TextColor = OwnerTheme.Current.CommonTextColorLight;
						
					}
				};
			}

			protected override void PerformFilter(string filter)
			{
			
			}
			
			public void RefreshScales(Scale newlyAdded = null)
			{
				Root.Clear();
				Root.Add(new Section("Reverse Scales"));
				Root.Add(new Section());
				if (Root.Count > 0)
				{
					Root[1].AddAll(new[] { new UIElement("Refresh", null, UIColor.Clear, UITextAlignment.Center, UIColor.Blue, 
						UIColor.FromRGBA(0x84, 0x99, 0xcc, 0.7f)) { Alignment = UITextAlignment.Center } });
				}
				if (this.ViewIfLoaded != null && this.ViewIfLoaded.Window != null)
				{
					this.ReloadData();
				}
			}

			protected override void Dispose(bool disposing)
			{

				base.Dispose(disposing);
			}

            public sealed class ScaleItemElement: Element
            {
                private static readonly NSString CellKey = new NSString("IndentSelectorElement");

                public static void RegisterClassForCellReuse (UITableView tv)
                {
                    tv.RegisterClassForCellReuse (typeof(IndentSelectorElementCell), CellKey);
                }

                public void AccessoryTapped (NSIndexPath indexPath)
                {
                }

                public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath indexPath)
                {
                    dvc.DeselectRow (indexPath, true);
                }

                protected override void Dispose (bool disposing)
                {
                    base.Dispose (disposing);
                }
            }
        }
	}
}
