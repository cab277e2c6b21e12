using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;

namespace PianoCompanion
{
    /// <summary>The intervals row of the chord details: the chord's intervals when it is a custom chord.</summary>
    public sealed partial class ChordIntervalsElement
    {
        public override UITableViewCell GetCell(UITableView tv)
        {
            var cell = new UITableViewCellEx();
            if (ChordPlayer.Chord != null)
                cell.Bind(ChordPlayer.Chord);
            return cell;
        }

        public sealed partial class UITableViewCellEx
        {
            UILabel m_label = new UILabel();

            public UITableViewCellEx()
            {
                InitCell();
            }
        }
    }
}
