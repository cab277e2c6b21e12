/*
 * Table element that hosts a play panel for a chord or a scale. Assigning Chord or Scale passes
 * the value, together with the current OctaveChanged callback, to the element's cell. The cell
 * sets the panel's octave range and starting octave, then installs a handler. That handler writes
 * the picked octave back into the chord or scale, plays it once, and calls the callback.
 * OctaveChanged must therefore be set before Chord or Scale, because a later assignment does not
 * reach the installed handler.
 */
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

        public static void RegisterClassForCellReuse(UITableView tableView)
        {
            tableView.RegisterClassForCellReuse(typeof(UITableViewCellEx), new NSString(nameof(UITableViewCellEx)));
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cell = null;
            }
        }

        public sealed partial class UITableViewCellEx : UITableViewCell
        {
            public void NeedStopPlayer() => m_playPanel.NeedStopPlayer();

            public void Update(Chord chord, Action octaveChanged)
            {
                m_playPanel.OctaveMax = Utility.MaxRangeItemsCount(chord);
                m_playPanel.OctaveMin = Utility.MinRangeItemsCount(chord);

                // An octave of 0 counts as unset: if MinRangeItemsCount returns 3, a chord with
                // Octave 0 starts the panel at 3, while a chord with Octave 5 starts it at 5.
                m_playPanel.Octave = chord.Octave == 0 ? Utility.MinRangeItemsCount(chord) : chord.Octave;
                // Replaces any earlier handler, so only the most recently bound chord or scale
                // reacts to octave changes.
                m_playPanel.OctaveChanged = () =>
                {
                    chord.Octave = (int)m_playPanel.Octave;
                    chord.PlayChordOnce();
                    // The outer callback runs after playback, so its listeners see the updated
                    // Octave.
                    octaveChanged?.Invoke();
                };
            }

            public void Update(Scale scale, Action octaveChanged)
            {
                m_playPanel.OctaveMax = Utility.MaxRangeItemsCount(scale);
                m_playPanel.OctaveMin = Utility.MinRangeItemsCount(scale);

                // Same rule as for chords: Octave 0 falls back to the minimum of the range.
                m_playPanel.Octave = scale.Octave == 0 ? Utility.MinRangeItemsCount(scale) : scale.Octave;
                m_playPanel.OctaveChanged = () =>
                {
                    scale.Octave = (int)m_playPanel.Octave;
                    scale.PlayOnce();
                    octaveChanged?.Invoke();
                };
            }

            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();
                // The panel fills the content view and is laid out directly in the same pass, so
                // it arranges itself against the new frame.
                m_playPanel.Frame = ContentView.Bounds;
                m_playPanel.LayoutSubviews();
            }

            protected sealed override void Dispose(bool disposing)
            {
                if(disposing)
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
                base.Dispose(disposing);
            }
        }
    }
}
