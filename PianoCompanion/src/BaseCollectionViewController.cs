using UIKit;

namespace PianoCompanion
{
	public class BaseCollectionViewController : UICollectionViewController {

		public BaseCollectionViewController () : base (new UICollectionViewFlowLayout ())
		{
		}

		/// <summary>The orientation the cell sizes are worked out for.</summary>
		public UIInterfaceOrientation NaturalInterfaceOrientation { get; set; }
	}
}
