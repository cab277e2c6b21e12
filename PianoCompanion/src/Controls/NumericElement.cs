/*
 * A numeric row built around a stepper and a value label, where the shown value is the stepper's
 * raw value minus Offset. Setting Value or MaxValue, or calling SetValueSilent, writes through to
 * the stepper and refreshes the label. Subscriptions to ValueChanged are forwarded to the
 * stepper's own event. The nested cell hands its layout to the owning element, which places the
 * label and the stepper against the right edge of the content view.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class NumericElementEventArgs : EventArgs {
        public int Value { get; set; }

        public NumericElementEventArgs (int value) {
            Value = value;
        }
    }

    public partial class NumericElement : Element {
        UILabel valueLabel;
        int maxValue;

        public UIView Container { get; set; }

        /// <summary>
        /// Set Offset before Value or MaxValue, because their setters add whatever Offset holds at
        /// that moment; changing Offset later shifts the number that is read back.
        /// </summary>
        public int Offset { get; set; }
        public int MaxValue {
            get {
                // The stored maximum includes the offset: with Offset 1, setting MaxValue to 10
                // stores 11 and reads back 10 for as long as Offset stays 1.
                return maxValue - Offset;
            }
            set {
                maxValue = value + Offset;
                UpdateValueText ();
            }
        }
        public int Value { 
            get {
                return Stepper.Value - Offset;
            }
            set {
                Stepper.Value = value + Offset;
                UpdateValueText ();
            }
        }

        public event EventHandler<NumericElementEventArgs> ValueChanged {
            // Handlers are kept on the stepper rather than on this element, so adding and removing
            // both happen there.
            add { Stepper.ValueChanged += value; }
            remove { Stepper.ValueChanged -= value; }
        }

        sealed partial class UITableViewCellEx : UITableViewCell {
            public sealed override void LayoutSubviews () {
                var parent = Parent as NumericElement;
                parent.LayoutSubviews (ContentView);
            }

            protected sealed override void Dispose (bool disposing) {
                base.Dispose (disposing);
            }
        }

        public void SetValueSilent (int value) {
            Stepper.Value = value + Offset;
            UpdateValueText ();
        }

        void OnStepperValueChanged (object sender, EventArgs e) {
            UpdateValueText ();
        }

        protected void UpdateValueText () {
            valueLabel.Text = Value.ToString ();
        }

        public virtual void LayoutSubviews (UIView container) {
            const int margins = Constants.ELEMENT_MARGIN;
            var bounds = container.Bounds;

            // The label is 60 points wide, ends 7 points left of the stepper and spans Height from
            // the top. For example, a right edge of 320 and a stepper width of 94 give x = 320 −
            // 94 − 7 − 60 = 159.
            valueLabel.Frame = new CGRect (bounds.Right - Stepper.Bounds.Width - 7 - 60, bounds.Y, 60, Height);
            // The stepper is centred vertically and placed two margins in from the right edge.
            Stepper.Frame = new CGRect (bounds.Right - Stepper.Bounds.Width - 2 * margins, bounds.GetMidY () - Stepper.Bounds.Height / 2, Stepper.Bounds.Width, Stepper.Bounds.Height);
        }

        protected override void Dispose (bool disposing) {
            if (disposing) {
                // The label is released only on an explicit Dispose, not from the finalizer path.
                valueLabel.SafeDispose ();
            }
            base.Dispose (disposing);
        }
    }
}
