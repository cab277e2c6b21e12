/*
 * A collection view of scales measured against one reference scale. Setting Frame also fixes
 * CellSize. PercentComparer ranks scales by how much of the reference scale they share.
 * CollectionDataSource holds the reference scale, the scale list and the tap callback.
 */
using System;
using System.Collections.Generic;

using Foundation;
using ObjCRuntime;
using CoreGraphics;
using UIKit;

using PianoCompanion.Engine.Services;

using PianoCompanion.Controls;

using Zendelix;

using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	public sealed partial class SimilarScales : BaseUICollectionView {

		// INITIALIZERS

		public static NSString ScaleCellId;


		// PROPERTIES

		public CGSize CellSize { get; private set; }

		private bool isFavourites;

		public sealed override CGRect Frame {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				// Each cell is one full-width row: a Frame 320 wide gives a CellSize of 320 by 44,
				// whatever the frame's height.
				this.CellSize = new CGSize (value.Width, 44);
				base.Frame = value;
			}
		}


		// METHODS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public async void Update (Scale scale, Action<Scale> viewTapped)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		private void SortList (List<Scale> scales, Scale scale)
		{
		}


		// INNER CLASSES

		public sealed partial class PercentComparer : IComparer<Scale> {

			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public PercentComparer (Scale scale)
			{
			}


			/// <summary>The scale sharing more of this scale's notes first.</summary>
			[MethodImpl (MethodImplOptions.NoInlining)]
			public int Compare (Scale x, Scale y)
			{
				// The arguments are swapped so that a higher SharedPercent sorts first: with x at
				// 80 and y at 50, this gives 50.CompareTo(80), a negative result, so x goes before
				// y. Equal percents return 0, and List.Sort is not stable, so tied scales may come
				// out in any order.
				return _scale.SharedPercent (y).CompareTo (_scale.SharedPercent (x));
			}


			// PRIVATE

			private Scale _scale;
		}


		public sealed partial class CollectionDataSource : NSObject, IUICollectionViewDataSource {

			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public CollectionDataSource (Scale scale, List<Scale> scales, Action<Scale> viewTapped)
			{
			}


			// METHODS

			[MethodImpl (MethodImplOptions.NoInlining)]
			protected sealed override void Dispose (bool disposing)
			{
			}


			// PRIVATE

			private Scale _scale;
			private List<Scale> _scales;
			private Action<Scale> _viewTapped;
		}
	}
}
