using System;
using Foundation;
using MonoTouch.Dialog;
using Zendelix.Controls;
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Screens;

namespace PianoCompanion
{
    public sealed partial class PlayPanelElement : Element, IElementSizing
    {
        public Action NeedStopPlayer { private get; set; }

        public Action OctaveChanged { private get; set; }

        public Chord Chord
        {
            set
            {
                m_cell.Update(value, OctaveChanged);
            }
        }

        public Scale Scale { set => m_cell.Update(value, OctaveChanged); }

        public static void RegisterClassForCellReuse(UITableView c)
        {
            c.RegisterClassForCellReuse(typeof(UITableViewCellEx), new NSString(nameof(UITableViewCellEx)));
        }

        protected sealed override void Dispose(bool c)
        {
            if (c)
            {
                m_cell = null;
            }
        }

        public sealed partial class UITableViewCellEx : UITableViewCell
        {
            public void NeedStopPlayer() => m_playPanel.NeedStopPlayer();

            public void Update(Chord c, Action e)
            {
                m_playPanel.OctaveMax = Utility.MaxRangeItemsCount(c);
                m_playPanel.OctaveMin = Utility.MinRangeItemsCount(c);

                m_playPanel.Octave = c.Octave == 0 ? Utility.MinRangeItemsCount(c) : c.Octave;
                m_playPanel.OctaveChanged = () =>
                {
                    c.Octave = (int)m_playPanel.Octave;
                    c.PlayChordOnce();
                    e?.Invoke();
                };
            }

            public void Update(Scale c, Action e)
            {
                m_playPanel.OctaveMax = Utility.MaxRangeItemsCount(c);
                m_playPanel.OctaveMin = Utility.MinRangeItemsCount(c);

                m_playPanel.Octave = c.Octave == 0 ? Utility.MinRangeItemsCount(c) : c.Octave;
                m_playPanel.OctaveChanged = () =>
                {
                    c.Octave = (int)m_playPanel.Octave;
                    c.PlayOnce();
                    e?.Invoke();
                };
            }

            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();
                m_playPanel.Frame = ContentView.Bounds;
                m_playPanel.LayoutSubviews();
            }

            protected sealed override void Dispose(bool c)
            {
                if(c)
                {
                    if (ContentView != null)
                    {
                        ContentView.BackgroundColor = null;
                    }
                    if (BackgroundView != null)
                    {
                        BackgroundView.Dispose();
                        BackgroundView = null;
                    }
                    if (m_playPanel != null)
                    {
                        m_playPanel.Dispose();
                        m_playPanel = null;
                    }
                }
                base.Dispose(c);
            }
        }
    }
}
