/*
 * Number row for a MonoTouch.Dialog table: the element hands its value label and a NumericStepper
 * to each cell it builds. The stepper's − and + buttons move Value by Increment, refuse any step
 * that would leave its range, and report each accepted step through ValueChanged, which the
 * element's constructor subscribes to.
 */
using System;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls {
    public static class Constants {
        public const int ELEMENT_MARGIN = 10;
    }

    public static class DisposableExtensions {
        /// <summary>
        /// An extension method, so it can be called on a null reference; it then does nothing.
        /// </summary>
        public static void SafeDispose (this IDisposable item) {
            if (item != null)
                item.Dispose ();
        }
    }

    /// <summary>A number row: its caption, its value, and − and + buttons that keep the value within Minimum and Maximum.</summary>
    public partial class NumericElement {
        public NumericElement () {
            valueLabel = new UILabel ();
            // Stepper's property initializer runs before this body, so it already exists here.
            Stepper.ValueChanged += OnStepperValueChanged;
        }

        public NumericStepper Stepper { get; } = new NumericStepper ();

        public int Height { get; set; } = 44;

        /// <summary>
        /// The stepper keeps the bounds shifted by Offset: with Offset 12, Minimum = 0 stores 12
        /// and reads back 0.
        /// </summary>
        public int Minimum { get => Stepper.Minimum - Offset; set => Stepper.Minimum = value + Offset; }

        public int Maximum { get => Stepper.Maximum - Offset; set => Stepper.Maximum = value + Offset; }

        /// <summary>Whether the − and + buttons take touches.</summary>
        public bool IsEnabled { get => Stepper.UserInteractionEnabled; set => Stepper.UserInteractionEnabled = value; }

        /// <summary>
        /// Each call builds a new cell and moves the single valueLabel and Stepper into it, so only
        /// the latest cell shows them.
        /// </summary>
        public override UITableViewCell GetCell (UITableView tv) {
            var cell = new UITableViewCellEx { Parent = this };
            cell.TextLabel.Text = Caption;
            cell.AddSubviews (valueLabel, Stepper);
            return cell;
        }

        sealed partial class UITableViewCellEx {
            public new NumericElement Parent;
        }

        public sealed class NumericStepper : UIView {
            readonly UIButton _minus = new UIButton (new CGRect (0, 0, 47, 29)), _plus = new UIButton (new CGRect (47, 0, 47, 29));
            int _value;

            public NumericStepper () : base (new CGRect (0, 0, 94, 29)) {
                _minus.SetTitle ("−", UIControlState.Normal);
                _plus.SetTitle ("+", UIControlState.Normal);
                _minus.TouchUpInside += (s, e) => Step (-Increment);
                _plus.TouchUpInside += (s, e) => Step (Increment);
                AddSubviews (_minus, _plus);
            }

            public int Minimum { get; set; }
            public int Maximum { get; set; } = int.MaxValue;
            public int Increment { get; set; } = 1;
            /// <summary>
            /// Setting Value clamps it and raises no event; if Minimum exceeds Maximum, it lands on
            /// Minimum.
            /// </summary>
            public int Value { get => _value; set => _value = Math.Max (Minimum, Math.Min (Maximum, value)); }
            public event EventHandler<NumericElementEventArgs> ValueChanged;

            void Step (int step) {
                // A step that would cross a bound is dropped whole: Value 9, Maximum 10 and
                // Increment 2 leave Value at 9.
                if (Value + step < Minimum || Value + step > Maximum)
                    return;
                Value += step;
                ValueChanged?.Invoke (this, new NumericElementEventArgs (Value));
            }
        }
    }
}
