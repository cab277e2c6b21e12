/*
 * Shows a chord's interval list in a single-label table cell, but only for chords in the custom
 * group; any other chord gets an empty label. The element registers its nested cell class with the
 * class name as reuse identifier, and the cell stretches its label over the content view on every
 * layout pass.
 */
using Foundation;
using MonoTouch.Dialog;
using Zendelix.Controls;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
    public sealed partial class ChordIntervalsElement : Element, IElementSizing
    {
        public static void RegisterClassForCellReuse(UITableView tableView)
        {
            // The identifier is the nested class's name, so dequeuing must use that same string.
            tableView.RegisterClassForCellReuse(typeof(UITableViewCellEx), new NSString(nameof(UITableViewCellEx)));
        }

        public sealed partial class UITableViewCellEx : UITableViewCell
        {
            private void InitCell()
            {
                // The content view takes the label's background color so the cell shows one
                // uniform color.
                ContentView.BackgroundColor = m_label.BackgroundColor;
                ContentView.AddSubview(m_label);
            }

            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();
                m_label.Frame = ContentView.Bounds;
                m_label.LayoutSubviews();
            }

            public void Bind(Chord chord)
            {
                // Non-custom chords clear the text rather than keep a previous chord's intervals
                // in a reused cell.
                if (chord.ChordGroup == ChordGroup.Custom)
                {
                    m_label.Text = chord.IntervalsString;
                }
                else
                {
                    m_label.Text = "";
                }
            }

            protected sealed override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    m_label?.Dispose();
                    m_label = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
