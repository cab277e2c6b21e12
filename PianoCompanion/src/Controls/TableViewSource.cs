/*
 * Holds grouped list data for UIKit tables and pickers. TableViewSource and PickerViewModel each
 * keep the list of ViewItemGroup objects they are built with. Every group has a name, a footer and
 * its own list of ViewItem entries, and each entry has a name and a details flag.
 */
using Foundation;
using UIKit;
using System.Collections.Generic;
using PianoCompanion.Engine;

namespace PianoCompanion.Controls {
    public class TableViewSource<T> : UITableViewSource {

        protected List<ViewItemGroup<T>> tableItems;
		private string _cellIdentifier;

        public TableViewSource(List<ViewItemGroup<T>> tableItems) {
            this.tableItems = tableItems;
        }
        
		public void OnDetailsClicked(object sender) {
			
		}
        
    }

    public class PickerViewModel : UIPickerViewModel {

        private List<ViewItemGroup<object>> pickerItems;

        public PickerViewModel() {
        }

        public PickerViewModel(List<ViewItemGroup<object>> pickerItems) {
            this.pickerItems = pickerItems;
        }
    }

	public sealed class ViewItemGroup<T> 
	{
		private string _name;
		private string _footer;
		
		public string Name { get { return _name; } }
		public string Footer { get { return _footer; } }
		
		/// <summary>
		/// Every group starts with an empty list, so Items is never null. Items returns this same
		/// list, so changes made through it change the group.
		/// </summary>
		protected List<ViewItem<T>> _items = new List<ViewItem<T>>();
		
		public List<ViewItem<T>> Items { get { return _items; } }
	}

    public sealed class ViewItem<T> 
	{
		private string _name;
		private bool _withDetails;
		
		public string Name { get { return _name; } }
		public bool WithDetails { get { return _withDetails; } }
		
	}

}
