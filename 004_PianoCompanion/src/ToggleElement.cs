using System;

using UIKit;
using CoreGraphics;

using MonoTouch.Dialog;

using Foundation;
using ObjCRuntime;
using Zendelix;
using PianoCompanion.Styles;
using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	public sealed class ToggleElementEventArgs : EventArgs
	{
		public bool Value
		{
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToggleElementEventArgs(bool val)
		{
			Value = val;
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
        }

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
        public void LayoutSubviews(UIView view)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnSwitchValueChanged(object c, EventArgs e)
        {
            if (_valueChanged != null)
                _valueChanged(this, new ToggleElementEventArgs(Value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void Dispose(bool c)
        {

            base.Dispose(c);

        }
    }
}
