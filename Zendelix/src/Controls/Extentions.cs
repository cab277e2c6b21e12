/*
 * Loads a named image from the app bundle through UIImage.FromBundle.
 */
using UIKit;

namespace Zendelix.Controls
{
    public static class Extentions
    {
        public static UIImage IOSResolveImage(string name)
        {
            return UIImage.FromBundle(name);
        }
    }
}
