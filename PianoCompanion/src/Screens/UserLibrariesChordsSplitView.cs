/*
 * Shows a user library's items in a split view. Setting Chords converts the library item's items
 * into an object array for the details controller and makes the chords list the left side. The
 * nested details controller uses the parent's navigation item and bar button manager, and the
 * parent's navigation controller when it has none of its own. Its ScaleInfo and ChordInfo setters
 * replace the parent's right side. On load it gives ShareItem a factory that builds chord or scale
 * info depending on the item type.
 */
#region

using System;
using UIKit;
using PianoCompanion.Engine.Services;

#endregion

namespace PianoCompanion.Screens
{
    public sealed partial class UserLibrariesChordsSplitView : BaseSplitViewController
    {
		#region Public Properties
		UserLibrariesChordsDetails _details;
		Library _library;

        public UserLibrariesChordsDetails DetailsViewController { set { _details = value; RightViewController = value; } }
        public Library Library { set { _library = value; } }
	    /// <summary>
	    /// Set DetailsViewController first, since the converted items go to _details. A conversion
	    /// result that is not an object array reaches SetData as null.
	    /// </summary>
	    public UserLibraryChords Chords { set { var items = Converter.ToJsonObject(value.LibraryItem.Items, typeof(object)); _details.SetData(items as object[]); LeftViewController = value; } }
		#endregion Public Properties
        public UserLibrariesChordsSplitView(Library library)
		{
			_library = library;
		}

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            this.View.MakeGeneralBackgroudGradient();
        }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Sub Viewcontrollers

		public sealed partial class UserLibrariesChordsDetails : BaseUIViewController
		{
			UserLibrariesChordsSplitView _parent;
			LibraryItemType _type;

            public ScaleInfo ScaleInfo
            {
                set
                {
                    _parent.RightViewController = value;
                }
            }

            public ChordInfo ChordInfo
            {
                set
                {
                    _parent.RightViewController = value;
                }
            }

            public override UINavigationController NavigationController
			{  
				get {
					return base.NavigationController ?? _parent.NavigationController;
				}
			}


            public override UINavigationItem NavigationItem
			{
				get {
					// The parent's item takes precedence, so this screen's bar buttons go onto the
					// split view's navigation item.
					return _parent.NavigationItem ?? base.NavigationItem;
				}
			}

			public LibraryItemType Type { set { _type = value; } }

            public override Zendelix.Controls.BarButtonManager BarButtonManager
            {
                get
                {
                    return _parent.BarButtonManager;
                }
            }

            public override void ViewDidLoad ()
            {
                base.ViewDidLoad ();
                // _type is read each time the factory runs, not captured at load, so a Type set
                // later still decides between chord and scale.
                ShareItem(delegate {
                    if (_type == LibraryItemType.Chord)
                    {
                        return new ChordInfo(this);
                    }
                    return new ScaleInfo(SelectedScale);
                });
            }

            public override void ViewWillLayoutSubviews()
			{
				UpdateLayout();
				base.ViewWillLayoutSubviews();
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
			}
		}

		#endregion Sub Viewcontrollers
	}
}
