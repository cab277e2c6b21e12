using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls {
    /// <summary>A table row showing the triads built on a scale's degrees.</summary>
    public sealed partial class ScaleChordsElement {
        readonly Scale _scale;

        public ScaleChordsElement (Scale scale) {
            _scale = scale;
        }

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = new UITableViewCellEx { Parent = this };
            cell.Update (_scale, false);
            return cell;
        }

        void UpdateCell (UITableViewCellEx cell) {
            cell.Update (_scale, false);
        }

        void LayoutSubviews (UIView content) {
            foreach (var view in content.Subviews)
                view.Frame = content.Bounds;
        }

        public sealed partial class UITableViewCellEx {
            internal ScaleChordsElement Parent;
            ScaleChords _chords;

            void UpdateCells (ScaleChords chords) {
                if (_chords != null)
                    _chords.RemoveFromSuperview ();
                ContentView.AddSubview (_chords = chords);
            }
        }
    }
}
