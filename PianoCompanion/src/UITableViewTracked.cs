#define IFDEF2
using global::System.Collections.Generic;
using global::System.Linq;
#if IFDEF2
using NativeUITableViewCell = global::UIKit.UITableViewCell;
using NativeUITableView = global::UIKit.UITableView;
#endif

namespace PianoCompanion
{
    public sealed class UITableViewTracked : NativeUITableView
    {
        public HashSet<NativeUITableViewCell> _cells;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TrackCell(NativeUITableViewCell cell)
        {
        }

        protected sealed override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
