/*
 * A sealed UIProgressView subclass that overrides Draw for the given rectangle without calling the
 * base implementation.
 */
using CoreGraphics;
using UIKit;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// MBRoundProgress view - a round progress view with pie chart display mode.
	/// </summary>
	public sealed class MBRoundProgressView : UIProgressView
	{
	    public override void Draw(CGRect rect)
	    {
	    }
	}
}
