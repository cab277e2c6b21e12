/*
 * Holds a cell reuse identifier and, optionally, a nib name for table cells of type T. RegisterNib
 * loads the nib from the main bundle and registers it with a table view under that identifier.
 */
using CoreGraphics;
using UIKit;
using Foundation;

namespace PianoCompanion
{
    public sealed class TableCellFactory<T> where T : UITableViewCell
    {
        private string cellId;
        private string nibName;
        private UINib uiNib;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TableCellFactory(string cellId, string nibName) {
            this.cellId = cellId;
            this.nibName = nibName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterNib(UITableView tv)
        {
            var cellNib = UINib.FromName(nibName, null);
            // Cells dequeued with the same identifier are then built from this nib.
            tv.RegisterNibForCellReuse(cellNib, cellId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TableCellFactory(string cellId)
        {
            this.cellId = cellId; 
        }
    }
}
