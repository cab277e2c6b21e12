/*
 * Declares an Image class holding one private static string, tallMagic.
 */
using CoreGraphics;
using Foundation;
using Zendelix.Sequencer;

namespace Zendelix.iOS.Helper
{
	public sealed class Image
	{
		static string tallMagic;
    }
}
