/*
 * Shows a list of strings as a radio group and reports the chosen index as a byte through
 * ItemChanged. Callers set Items, SelectedIndex and Title before the dialog appears. Every
 * ViewWillAppear rebuilds the root from them and appends AttachedSection when it is set. The
 * selection handler is attached through TouchAccessibility.AccessibleRadioGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using Zendelix.Dto;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;

namespace PianoCompanion.Screens
{
    public sealed class SingleChoiseDialog : PianoCompanion.BaseDialogViewController
    {
        public Action<byte> ItemChanged { set; private get; }

        /// <summary>
        /// Copied into an array, so later changes to the caller's list don't reach the dialog.
        /// </summary>
        public List<string> Items { set {
                _items = value == null ? null : value.ToArray();
            } }

        public int SelectedIndex { set; private get; }

        public SingleChoiseDialog(Action<byte> itemChanged, bool enableSearch = true): base (UITableViewStyle.Grouped, null, false)
        {
            ItemChanged = itemChanged;
            EnableSearch = enableSearch;
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            CreateEditableRoot();
        }

        protected override void PerformFilter(string filter)
        {

        }

        private void CreateEditableRoot()
        {
            // The root is rebuilt on each appearance, so the old one is handed to
            // TouchAccessibility.RemoveAll before it is replaced.
            TouchAccessibility.RemoveAll (Root);
            var radioSelect = new RadioGroup(SelectedIndex);
            Root = new RootElement (Title, radioSelect);
            
            var declareSelected = new EventHandler((sender, e) => {
                // The radio index is cast to byte. In an unchecked context, an index of 256 would
                // arrive as 0.
                ItemChanged((byte)radioSelect.Selected);
            });
            // Each row's Value is its position in Items, which RadioGroup.Selected later reports.
            Root.Add(new Section() {
                from index in Enumerable.Range(0, _items.Length)
                select (Element)new RadioElement(_items[index], "Favourites") { Value = index }
            });

            TouchAccessibility.AccessibleRadioGroup(Root[0], declareSelected);
            if (AttachedSection != null)
                Root.Add(AttachedSection);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private string[] _items;
    }
}
