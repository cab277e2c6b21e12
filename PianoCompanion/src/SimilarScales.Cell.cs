/*
 * A cell type nested in SimilarScales for its collection view. Update receives a scale, the cell's
 * index and a callback taking a Scale, while LayoutSubviews and Dispose pass straight on to
 * UICollectionViewCell.
 */
using System;
using UIKit;
using PianoCompanion.Engine.Services;
using CoreGraphics;
using System.Timers;
using MonoTouch.Dialog;
using PianoCompanion.Controls;
using PianoCompanion.Engine;
using Foundation;
using System.Runtime.CompilerServices;
using Zendelix.Controls;
using Zendelix;
using PianoCompanion.Helper;
#pragma warning disable 1591

namespace PianoCompanion
{
    [Preserve(AllMembers = true)]
    public sealed partial class SimilarScales : BaseUICollectionView
    {
        /// <summary>
        /// Preserve with AllMembers stops the Xamarin linker from stripping members that only
        /// native code or reflection reaches, such as these overrides.
        /// </summary>
        [Preserve(AllMembers = true)]
        public sealed class UICollectionViewCellEx : UICollectionViewCell
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void DetailsTouched(object sender, EventArgs e)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Update(Scale scale, int index, System.Action<Scale> select)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }
        }
    }
}
