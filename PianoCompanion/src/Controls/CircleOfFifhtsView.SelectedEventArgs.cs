using System;
using CoreGraphics;
using Foundation;
using Zendelix.Engine;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class CircleOfFifhtsView : UIView {
        /// <summary>Labels with both names where a key has two (F♯/G♭), else one.</summary>
        public bool doubleNotation {
            get { return _doubleNotation; }
            set { _doubleNotation = value; InitLabels(); }
        }

        bool _doubleNotation;

        /// <summary>Side of the square the circle needs: the outer ring's diameter and the wheel image's 10-pt margins.</summary>
        public nfloat ContentSizeSquare() {
            return 2 * (R3 + 10);
        }

        /// <summary>The key of a segment: 0–23 the outer ring (major), 36–59 the inner (minor); none for -1.</summary>
        public sealed class SelectedEventArgs : EventArgs {
            public bool IsMajor { get; set; }
            public Semitone Root { get; set; }

            public SelectedEventArgs(int segment) {
                if (segment < 0)
                    return;
                IsMajor = segment < 36;
                int step = (46 - segment % 36) % 24 / 2, minor = IsMajor ? 0 : 1;
                Root = (step + minor > 6 ? Semitone.NotesWithFlats : Semitone.NotesWithSharps)[(step * 7 + minor * 9) % 12];
            }
        }
    }
}
