using MonoTouch.Dialog;

using UIKit;

using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Timers;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Controls
{
	public delegate void PianoKeyPressed(int key);
	public enum PianoKeyType
	{
		White,
		Black
	}

	public enum PianoKeyMode
	{
		Normal,
		Pressed
	}
}
