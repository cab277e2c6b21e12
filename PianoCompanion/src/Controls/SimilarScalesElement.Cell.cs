using System;
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls {
    /// <summary>A table row listing the scales most like a scale, with their share of its notes; a tap opens one.</summary>
    public sealed partial class SimilarScalesElement {
        readonly Scale _scale;
        readonly Action<Scale> _callback;

        public SimilarScalesElement (Scale scale, Action<Scale> callback) {
            _scale = scale;
            _callback = callback;
        }

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = new UITableViewCellEx ();
            cell.Update (_scale, _callback);
            return cell;
        }
    }
}
