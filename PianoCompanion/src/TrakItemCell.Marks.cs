using UIKit;

namespace PianoCompanion
{
    public sealed partial class TrakItemCell : UICollectionViewCell
    {
        /// <summary>How a chord cell marks its chord: not at all, on the keyboard and staff, or in focus.</summary>
        public enum ChordLookupCellMarkMode
        {
            None,
            StaffAndKeyboard,
            Focus
        }
    }
}
