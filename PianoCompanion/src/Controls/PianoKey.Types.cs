/*
 * Delegate and enums for piano keys: a key's colour, and the modes PianoKey.ChangeMode takes to
 * set images and visibility.
 */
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
		WhiteKey,
		BlackKey
	}

	public enum PianoKeyMode
	{
		Normal,
		Pressed,
		None,
		RootNotes,
		Selected,
		Hide
	}
}
