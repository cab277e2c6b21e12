/*
 * Lists the scales found for the owning screen in sections, and hands a tapped scale back to that
 * owner. RefreshScales rebuilds the whole root from DataSource.Scales. In Alpha order every scale
 * shares one section; otherwise each distinct scale name gets its own section. The search box
 * shows a placeholder text while empty: entering the box clears it and turns the text black, and
 * leaving it empty restores it in grey.
 */
using System;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using Zendelix.Dto;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using PianoCompanion.Screens;
using PianoCompanion.Helper;
using System.Linq;

namespace PianoCompanion.Screens
{
	public sealed partial class ReverseScales : BaseUIViewController
	{

        public sealed partial class ReverseScalesDialog: BaseDialogViewController
        {
            /// <summary>
            /// Sets the box text without firing SearchBoxChanged by unhooking the handler around
            /// the assignment. A null or empty value puts the placeholder in instead.
            /// </summary>
            public string LastSearch { 
				set
				{
					SearchBox.Changed -= SearchBoxChanged;
					SearchBox.Text = String.IsNullOrEmpty(value) ? Textes.FilterRootSelectorElement : value;
					SearchBox.Changed += SearchBoxChanged;
				}
			}
			
			public ReverseScalesDialog(ReverseScales owner): base(UITableViewStyle.Plain, null, false)
			{
				_owner = owner;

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
						SearchBox.TextColor = UIColor.Black;
					}
				};
				SearchBox.EditingDidEnd += (sender, e) => 
				{
					if (string.IsNullOrEmpty(SearchBox.Text)) {
						SearchBox.Text = Textes.FilterRootSelectorElement;
						SearchBox.TextColor = UIColor.FromRGB(128, 128, 128);
						
					}
				};
			}

			protected override void PerformFilter(string filter)
			{
			
			}
			
			public void RefreshScales(Scale newlyAdded = null)
			{
				Root = new RootElement("Reverse Scales");
				// Example: in Alpha order the key is the same caption for every scale, so one
				// section holds all of them. In any other order, scales with equal names share a
				// section. Sections follow the order in which each key first appears.
				foreach (var grouped in DataSource.Scales.GroupBy(scale => DataSource.ScalesSortOrder == ScalesSortOrder.Alpha ? "Reverse Scales" : scale.Name))
				{
					var section = new Section(grouped.Key);
					foreach (var scale in grouped)
						section.Add(new ScaleItemElement(scale, _owner));
					Root.Add(section);
				}
				{
					// Root was replaced, so the table is reloaded to show the new sections.
					this.ReloadData();
				}
			}

			protected override void Dispose(bool disposing)
			{

				base.Dispose(disposing);
			}

            /// <summary>
            /// One scale's row, captioned with the scale and its note names joined by spaces.
            /// Selecting it deselects the row and asks the owner to show that scale's details.
            /// </summary>
            public sealed class ScaleItemElement: Element
            {
                private static readonly NSString CellKey = new NSString("IndentSelectorElement");
                readonly Scale _scale;
                readonly ReverseScales _owner;

                public ScaleItemElement(Scale scale, ReverseScales owner) : base(scale + " | " + string.Join(" ", scale.NoteNames))
                {
                    _scale = scale;
                    _owner = owner;
                }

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
                    _owner.ShowDetails (_scale);
                }

                protected override void Dispose (bool disposing)
                {
                    base.Dispose (disposing);
                }
            }
        }
	}
}
