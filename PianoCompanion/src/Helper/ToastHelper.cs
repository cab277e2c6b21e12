/*
 * Toast duration and placement values; Infinite is -1, and each gravity value is a separate single
 * bit.
 */
using MonoTouch.Dialog;

using UIKit;

using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Timers;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Helper
{
	public enum ToastDuration
	{
		Infinite = -1,
		Short = 1500,
		Long = 3000
	}

	public enum ToastGravity
	{
		Top = 1 << 1,
		Bottom = 1 << 2,
		Center = 1 << 3,
	}

}
