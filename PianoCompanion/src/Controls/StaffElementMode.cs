/*
 * Three display modes for a staff element: Normal, Bass, Both.
 */
using UIKit;

using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Controls
{
    public enum StaffElementMode
	{
		Normal,
		Bass,
		Both
	}

}
