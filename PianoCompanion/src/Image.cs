/*
 * Declares a static text-measurement cache for the Image class, keyed by string, with each entry
 * pairing a measured bounds size and the font size used.
 */
using System;
using MonoTouch.Dialog;
using Foundation;
using UIKit;
using System.Collections.Generic;
using CoreGraphics;
using ObjCRuntime;
using Zendelix.Engine;
using PianoCompanion.Engine.Services;
using System.Diagnostics.CodeAnalysis;

namespace PianoCompanion
{
    public sealed class Image
    {
        public struct MeasureResult
        {
            public CGSize Bounds;
            public nfloat FontSize;
        }

        private static Dictionary<string, MeasureResult> _measureTextCache;

        private static string tallMagic;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Image() {
        }
    }
}
