/*
 * Moves or resizes a view by adding deltas to its current frame, and narrows a label to a maximum
 * width with its height taken from the measured text. Each method reads Frame into a local,
 * changes the copy and assigns it back, because CGRect is a struct and its fields cannot be edited
 * in place through the property. A fixed table of twelve colors and an eight-entry subset are also
 * kept here.
 */
using System;
using UIKit;
using CoreAnimation;
using CoreGraphics;
using System.Runtime.CompilerServices;

namespace PianoCompanion
{
    public static class UIViewExtensions
    {
        /// <summary>
        /// Channels are written as 0–255 values divided by 255 because CGColor takes components in
        /// the 0–1 range, with alpha last; every color is fully opaque.
        /// </summary>
        static readonly CGColor C = new CGColor (229.0f / 255.0f, 75.0f / 255.0f, 34.0f / 255.0f, 1.0f);
        static readonly CGColor CSharp = new CGColor (224.0f / 255.0f, 81.0f / 255.0f, 33.0f / 255.0f, 1.0f);
        static readonly CGColor D = new CGColor (219.0f / 255.0f, 88.0f / 255.0f, 32.0f / 255.0f, 1.0f);
        static readonly CGColor DSharp = new CGColor (214.0f / 255.0f, 95.0f / 255.0f, 31.0f / 255.0f, 1.0f);
        static readonly CGColor E = new CGColor (209.0f / 255.0f, 102.0f / 255.0f, 30.0f / 255.0f, 1.0f);
        static readonly CGColor F = new CGColor (204.0f / 255.0f, 109.0f / 255.0f, 29.0f / 255.0f, 1.0f);
        static readonly CGColor FSharp = new CGColor (199.0f / 255.0f, 116.0f / 255.0f, 28.0f / 255.0f, 1.0f);
        static readonly CGColor G = new CGColor (194.0f / 255.0f, 123.0f / 255.0f, 27.0f / 255.0f, 1.0f);
        static readonly CGColor GSharp = new CGColor (189.0f / 255.0f, 130.0f / 255.0f, 26.0f / 255.0f, 1.0f);
        static readonly CGColor A = new CGColor (184.0f / 255.0f, 137.0f / 255.0f, 25.0f / 255.0f, 1.0f);
        static readonly CGColor ASharp = new CGColor (179.0f / 255.0f, 144.0f / 255.0f, 24.0f / 255.0f, 1.0f);
        static readonly CGColor B = new CGColor (173.0f / 255.0f, 152.0f / 255.0f, 22.0f / 255.0f, 1.0f);

        /// <summary>
        /// Twelve entries in declaration order, so index 0 is C and index 11 is B.
        /// </summary>
        static readonly CGColor[] Semitones = new CGColor[]
        {
            C, CSharp, D, DSharp, E, F, FSharp, G, GSharp, A, ASharp, B
        };

        /// <summary>
        /// Eight of the colors above, reusing the same instances rather than creating new ones.
        /// </summary>
        static readonly CGColor[] ScalePositions = new CGColor[]
        {
            CSharp, D, DSharp, E, FSharp, G, GSharp, ASharp
        };

        /// <summary>
        /// Change shifts the frame in the X direction according to the specified adjustment (positive value is rightwards).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustX(this UIView view, nfloat adjustX) {
            // For example, X 10 with adjustX -4 ends at X 6, while Y, width and height stay the
            // same.
            CGRect newFrame = view.Frame;
            newFrame.X = newFrame.X + adjustX;
            view.Frame = newFrame;
        }

        /// <summary>
        /// Change shifts the frame in the Y direction according to the specified adjustment (positive value is downwards).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustY(this UIView view, nfloat adjustY) {
            // Y grows downward in UIKit coordinates, so adjustY 8 on Y 20 gives Y 28.
            CGRect newFrame = view.Frame;
            newFrame.Y = newFrame.Y + adjustY;
            view.Frame = newFrame;
        }

        /// <summary>
        /// Change shifts the frame in the X and/or Y direction according to the specified adjustments (positive value is rightwards).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustXY(this UIView view, nfloat adjustX, nfloat adjustY) {
            // Both offsets go into the same copy, and the frame is assigned once, so the view
            // changes in a single set.
            CGRect newFrame = view.Frame;
            newFrame.X = newFrame.X + adjustX;
            newFrame.Y = newFrame.Y + adjustY; 
            view.Frame = newFrame; 
        }

        /// <summary>
        /// Change shifts the frame in the Y direction according to the specified adjustment and size of the view (positive value respectively downwards and enlarged).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustYSize(this UIView view, nfloat adjustY, nfloat adjustWidth, nfloat adjustHeight) {
            // The adjustWidth and adjustHeight parameters are deltas added to the current width and height,
            // not new sizes. For example, (0, 10, 100, 40) with 5, 20 and -10 becomes (0, 15, 120,
            // 30).
            CGRect newFrame = view.Frame;
            newFrame.Y = newFrame.Y + adjustY;
            newFrame.Width = newFrame.Width + adjustWidth;
            newFrame.Height = newFrame.Height + adjustHeight;
            view.Frame = newFrame;
        }

        /// <summary>
        /// Change shifts the frame in the X and/or Y direction and size of the view according to the specified adjustments and size (positive value respectively downwards and enlarged).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustXYWidth(this UIView view, nfloat adjustX, nfloat adjustY, nfloat adjustWidth) {
            // Height is left unchanged. For example, (5, 5, 50, 20) with 3, -2 and 10 becomes (8,
            // 3, 60, 20).
            CGRect newFrame = view.Frame;
            newFrame.X = newFrame.X + adjustX;
            newFrame.Y = newFrame.Y + adjustY;
            newFrame.Width = newFrame.Width + adjustWidth;
            view.Frame = newFrame;
        }

        /// <summary>
        /// Change shifts the frame in the X direction according the specified width (positive value is enlarged).
        /// <exception cref="System.NullReferenceException">If the object is null</exception>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustWidth(this UIView view, nfloat adjustWidth) {
            // Only the width changes, so the left edge stays put. A delta of -30 on width 100
            // gives 70.
            CGRect newFrame = view.Frame;
            newFrame.Width = newFrame.Width + adjustWidth;
            view.Frame = newFrame;
        }

        /// <summary>
        /// Changes the width to <paramref name="adjustWidth"/> and adjust the height, or does not change it, if <paramref name="adjustWidth"/> is larger than current width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustSizeForMaxWidth(this UILabel label, nfloat adjustWidth)
        {
            var srcFrame = label.Frame;
            // Labels at or below the limit are left untouched; only wider ones are measured and
            // resized.
            if (srcFrame.Width > adjustWidth)
            {
                // The text is measured with the label's own font, constrained to the target width
                // and an unbounded height, so the result is the height the wrapped text needs.
                CGSize textSize = label.Text.StringSize (label.Font, constrainedToSize: new CGSize (adjustWidth, nfloat.MaxValue));
                // The origin is kept, the width becomes exactly adjustWidth and the height becomes
                // the measured height. For example, a 300-wide label with a limit of 200 becomes
                // 200 wide and as tall as its wrapped text.
                CGRect newFrame = new CGRect (srcFrame.X, srcFrame.Y, adjustWidth, textSize.Height);
                label.Frame = newFrame;
            }
        }

        /// <summary>
        /// Moves and resizes the view to the given frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RelocateView(this UIView view, CGRect frame) {
            view.Frame = frame;
        }

        /// <summary>
        /// The same origin with the given size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CGRect MutateSize(this CGRect rect, nfloat width, nfloat height) {
            return new CGRect (rect.Location, new CGSize (width, height));
        }
    }
}
