// Stands in for iOS CoreAnimation: a view's layer, as plain values.
using CoreGraphics;

namespace CoreAnimation
{
	public static class CAAnimation
	{
		// The host's clock, in seconds: it moves as timers fire and by 2 s a command (see TextHost).
		public static double CurrentMediaTime () => UIKit.TextHost.ClockSeconds;
	}

	public class CALayer
	{
		public nfloat BorderWidth { get; set; }
		public CGColor BorderColor { get; set; }
		public nfloat CornerRadius { get; set; }
		public CGColor BackgroundColor { get; set; }
		public CGRect Frame { get; set; }
		public bool MasksToBounds { get; set; }
		public bool DoubleSided { get; set; } = true;
	}
}
