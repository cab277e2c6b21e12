using UIKit;

using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Controls
{
    public enum PianoMode
	{
		Small,
		Normal,
		Large,
		Hide,
		Dimmed,
		Scale
	}

	/// <summary>The hand whose fingering a piano cell shows.</summary>
	public enum PianoType
	{
		Left,
		Right
	}

}
