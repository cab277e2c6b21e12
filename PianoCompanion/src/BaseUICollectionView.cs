/*
 * Collection view that keeps a public set of reusable views and drops that set on disposal.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UIKit;

namespace PianoCompanion
{
	public class BaseUICollectionView : UICollectionView {

		public HashSet<UICollectionReusableView> _cells;

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void TrackCell (UICollectionViewCell cell)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
			// Nulling the set before base disposal lets the tracked cells be collected.
			_cells = null;
			base.Dispose (disposing);
		}
	}
}
