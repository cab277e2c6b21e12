/*
 * Dialog element that shows a caption beside a UISwitch and reports switch changes. GetCell builds
 * a new cell and sets the switch from Value. On each switch change it copies the switch state back
 * into Value, then raises ValueChanged with a ToggleElementEventArgs that carries that state.
 */
using System;

using UIKit;
using CoreGraphics;

using MonoTouch.Dialog;

using Foundation;
using ObjCRuntime;
using Zendelix;
using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	/// <summary>
	/// Carries the value of Value at the moment ValueChanged is raised.
	/// </summary>
	public sealed class ToggleElementEventArgs : EventArgs
	{
		public bool Value
		{
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToggleElementEventArgs(bool value)
		{
			Value = value;
		}
	}

	public sealed class ToggleElement : Element
	{

        private sealed class UITableViewCellEx : UITableViewCell
        {
            [Preserve(AllMembers = true)]
            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();

            }

            /// <summary>
            /// One switch per cell, created along with the cell and never replaced.
            /// </summary>
            internal readonly UISwitch Switch = new UISwitch();
        }

        /// <summary>
        /// Backing delegate for the explicit ValueChanged accessors; it is null while nothing is
        /// subscribed.
        /// </summary>
        EventHandler<ToggleElementEventArgs> _valueChanged;

        public ToggleElement(string caption) : base(caption)
        {
        }

        public string OnLabel
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        public string OffLabel
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        public int Offset
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        public bool Value
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        public event EventHandler<ToggleElementEventArgs> ValueChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
add { _valueChanged += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
remove { _valueChanged -= value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override UITableViewCell GetCell(UITableView tv)
        {
            // A new cell on every call rather than a dequeued one, so each returned cell has its
            // own switch and handler.
            var cell = new UITableViewCellEx();
            cell.TextLabel.Text = Caption;
            cell.Switch.On = Value;
            // Value is written before the event fires, so a handler that reads Value or the args
            // sees the new state; e.g. switching off sets Value to false, then raises ValueChanged
            // with Value false.
            cell.Switch.ValueChanged += (s, e) => { Value = cell.Switch.On; OnSwitchValueChanged(s, e); };
            cell.AddSubview(cell.Switch);
            return cell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LayoutSubviews(UIView view)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnSwitchValueChanged(object sender, EventArgs e)
        {
            // Covers the case with no subscribers, where the delegate field is null.
            if (_valueChanged != null)
                _valueChanged(this, new ToggleElementEventArgs(Value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void Dispose(bool disposing)
        {

            base.Dispose(disposing);

        }
    }
}
