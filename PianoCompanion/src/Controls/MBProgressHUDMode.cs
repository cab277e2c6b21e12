/*
 * Two modes for a progress HUD: indeterminate or determinate.
 */
using UIKit;
using CoreGraphics;

using Foundation;
using ObjCRuntime;
using System.Timers;
using System.Runtime.CompilerServices;
namespace PianoCompanion.Controls
{
    public enum MBProgressHUDMode
	{
		Indeterminate,
		Determinate
	}
}
