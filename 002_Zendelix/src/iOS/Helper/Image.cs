using CoreGraphics;
using Foundation;
using ImageIO;
using MobileCoreServices;
using Zendelix.Sequencer;

namespace Zendelix.iOS.Helper
{
	public sealed class Image
	{
		static string tallMagic;
    }
}
