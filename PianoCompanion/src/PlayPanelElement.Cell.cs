/*
 * Gives the play panel row one cell, built with the element and holding a PlayPanel in its content
 * view, and returns that same cell for every table request. Utility fixes the octave range at two
 * to six items, whatever chord or scale is passed.
 */
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
    /// <summary>The play panel row: one cell holding the panel, and the octave range it offers.</summary>
    public sealed partial class PlayPanelElement
    {
        UITableViewCellEx m_cell = new UITableViewCellEx();

        public override UITableViewCell GetCell(UITableView tv) => m_cell;

        public sealed partial class UITableViewCellEx
        {
            PlayPanel m_playPanel = new PlayPanel();

            public UITableViewCellEx()
            {
                ContentView.AddSubview(m_playPanel);
            }
        }
    }

    public static class Utility
    {
        public static int MinRangeItemsCount(Chord chord) => 2;

        public static int MaxRangeItemsCount(Chord chord) => 6;

        public static int MinRangeItemsCount(Scale scale) => 2;

        public static int MaxRangeItemsCount(Scale scale) => 6;
    }
}
