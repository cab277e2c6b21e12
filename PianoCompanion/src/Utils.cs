using UIKit;

namespace PianoCompanion
{
    /// <summary>Point sizes that differ between iPhone and iPad.</summary>
    public static class Utils
    {
        /// <summary>
        /// Returns the size for this device: on an iPad the second value, unless it is 0 (no iPad
        /// value given), otherwise the first.
        /// </summary>
        public static nfloat DeviceSize(nfloat value, nfloat padValue = default(nfloat))
        {
            bool pad = UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad;
            return pad && padValue != 0 ? padValue : value;
        }
    }
}
