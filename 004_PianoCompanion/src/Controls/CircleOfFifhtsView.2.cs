using System;
using CoreGraphics;
using Foundation;
using Zendelix.Engine;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class CircleOfFifhtsView : UIView {
        public sealed class SelectedEventArgs : EventArgs {
            public bool IsMajor { get; set; }
            public Semitone Root { get; set; }
        }
    }
}
