// Stands in for MonoTouch.Dialog: a table controller showing a RootElement made of Sections of
// Elements; the host prints each element's cell (caption and value) as a table row.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	public interface IElementSizing
	{
	}

	public class Element : IDisposable
	{
		public Element () { }
		public Element (string caption) { Caption = caption; }
		public string Caption { get; set; }
		public Element Parent { get; set; }
		public NSIndexPath IndexPath => Parent is Section section && section.Parent is RootElement root ? NSIndexPath.FromRowSection (section.Elements.IndexOf (this), root.Sections.IndexOf (section)) : null;
		public UITableView GetContainerTableView () => (Parent?.Parent as RootElement)?.TableView;
		// The size of a row of the given width (called on a section).
		public CoreGraphics.CGSize GetHeight (UITableView tableView, NSIndexPath indexPath, nfloat width) => new CoreGraphics.CGSize (width, 44);

		public virtual UITableViewCell GetCell (UITableView tv)
		{
			var cell = new UITableViewCell (UITableViewCellStyle.Default, GetType ().Name);
			cell.TextLabel.Text = Caption;
			return cell;
		}

		public virtual void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) { }
		public virtual void OnTap (DialogViewController dvc, UITableView tableView, NSIndexPath path) { }
		public void Dispose () { Dispose (true); }
		protected virtual void Dispose (bool disposing) { }
	}

	public class Section : Element, System.Collections.IEnumerable
	{
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () => Elements.GetEnumerator ();
		public Section () { }
		public Section (string caption) : base (caption) { }
		public List<Element> Elements { get; } = new List<Element> ();
		public UIView HeaderView { get; set; }
		public int Count => Elements.Count;
		public bool SelectSections { get; set; }
		public bool AllowEmptySectionsAfterDeletion { get; set; }
		public void Add (Element element)
		{
			element.Parent = this;
			Elements.Add (element);
		}
		public void Insert (int index, Element element) { element.Parent = this; Elements.Insert (index, element); }
		public void Remove (Element element) => Elements.Remove (element);
		public void Add (IEnumerable<Element> elements) => AddAll (elements);
		public Element this[nint index] => Elements[(int)index];
		public void RemoveAt (nint index) => Elements.RemoveAt ((int)index);
		/// <summary>
		/// The animation argument is ignored and only the list changes, unlike MonoTouch.Dialog,
		/// where the rows are also removed from the table view with that animation.
		/// </summary>
		public void RemoveRange (int start, int count, UITableViewRowAnimation animation) => Elements.RemoveRange (start, count);
		public void Clear () => Elements.Clear ();
		public void AddAll (IEnumerable<Element> elements) { foreach (var element in elements) Add (element); }
		public void AddAll (Element element) => Add (element);
	}

	public class StringElement : Element
	{
		public StringElement () { }
		public StringElement (string caption) : base (caption) { }
		public StringElement (string caption, Action tapped) : base (caption) { _tapped = tapped; }
		readonly Action _tapped;
		public UITableViewCellAccessory Accessory { get; set; }
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) => _tapped?.Invoke ();
	}

	public class StyledStringElement : StringElement { }

	public class BaseEntryElement : Element { }

	// A choice among the rows of its section: a tap selects it.
	public class RadioElement : RadioRow
	{
		public UIColor HighlightColor { get; set; }
		/// <summary>
		/// The group name is ignored in this stub, unlike MonoTouch.Dialog, where it keeps the
		/// radio rows of different groups apart.
		/// </summary>
		public RadioElement (string caption, string group) : base (caption) { }
		public int Value { get; set; }
		public new bool Selected { get; set; }
		public event EventHandler Tapped;
		// Under a root with a radio group, the group's Selected (an index among the section's radio rows) tells the chosen row.
		RadioGroup RootGroup => (Parent?.Parent as RootElement)?.Group as RadioGroup;
		int Index => ((Section)Parent).Elements.OfType<RadioElement> ().ToList ().IndexOf (this);
		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = base.GetCell (tv);
			cell.DetailTextLabel.Text = (RootGroup == null ? Selected : RootGroup.Selected == Index) ? "✓" : null;
			return cell;
		}
		internal void Select ()
		{
			foreach (var radio in ((Section)Parent).Elements.OfType<RadioElement> ())
				radio.Selected = radio == this;
			if (RootGroup != null)
				RootGroup.Selected = Index;
			Tapped?.Invoke (this, EventArgs.Empty);
		}
	}

	public abstract class RadioRow : Element
	{
		protected RadioRow (string caption) : base (caption) { }
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) => RowSelected (dvc, tableView, path);
		// RadioElement's Selected is its state, so a subclass takes the tap here.
		public virtual void RowSelected (DialogViewController dvc, UITableView tableView, NSIndexPath path) { ((RadioElement)this).Select (); tableView.ReloadData (); }
	}

	public class StyledSection : Section { }

	public class RootElement : Element, IEnumerable<Section>
	{
		public void Add (IEnumerable<Section> sections) { foreach (var section in sections) Add (section); }
		public void Insert (int index, Section section) { section.Parent = this; Sections.Insert (index, section); }
		public void Clear () => Sections.Clear ();
		/// <summary>
		/// An empty body: nothing is redrawn here, unlike MonoTouch.Dialog, where the element's row
		/// is reloaded in the table view.
		/// </summary>
		public void Reload (Element element, UITableViewRowAnimation animation) { }
		public IEnumerator<Section> GetEnumerator () => Sections.GetEnumerator ();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () => GetEnumerator ();
		public RootElement (string caption) : base (caption) { }
		public List<Section> Sections { get; } = new List<Section> ();
		internal UITableView TableView;
		public int Count => Sections.Count;
		public Section this[nint index] => Sections[(int)index];
		public RootElement (string caption, Group group) : base (caption) { Group = group; }
		public Group Group { get; }
		// The caption of the chosen radio row, when the root has a radio group.
		public string Summary () => Group is RadioGroup g ? Sections.SelectMany (s => s.Elements.OfType<RadioElement> ()).ElementAtOrDefault (g.Selected)?.Caption : null;
		public void Add (Section section)
		{
			section.Parent = this;
			Sections.Add (section);
		}

		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
			=> dvc.NavigationController?.PushViewController (new DialogViewController (this), true);
	}

	public class Group
	{
	}

	public class RadioGroup : Group
	{
		public RadioGroup (int selected) { Selected = selected; }
		public int Selected { get; set; }
	}

	// A switch row: shows on/off; a tap turns it over and raises Tapped.
	public class CheckboxElement : Element
	{
		public CheckboxElement (string caption) : base (caption) { }
		public bool Value { get; set; }
		public event EventHandler Tapped;
		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = base.GetCell (tv);
			cell.DetailTextLabel.Text = Value ? "on" : "off";
			return cell;
		}
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			Value = !Value;
			Tapped?.Invoke (this, EventArgs.Empty);
			tableView.ReloadData ();
		}
	}

	public class MultilineElement : Element
	{
		public MultilineElement (string caption) : base (caption) { }
	}

	public class StyledMultilineElement : MultilineElement
	{
		public StyledMultilineElement (string caption) : base (caption) { }
		public object Tag { get; set; }
	}

	// The row shows the text typed (or the placeholder); typing raises Changed.
	public class EntryElement : Element
	{
		public EntryElement (string caption, string placeholder, string value) : base (caption) { Placeholder = placeholder; Value = value; }
		/// <summary>
		/// isPassword and becomeFirstResponder are ignored, so a password shows in the row as
		/// typed, unlike MonoTouch.Dialog, where a password entry hides its text.
		/// </summary>
		public EntryElement (string caption, string placeholder, string value, bool isPassword, bool becomeFirstResponder) : this (caption, placeholder, value) { }
		public string ForceSetText { set => Value = value; }
		public void SetFocus (bool focus) { }
		public string Placeholder { get; }
		public string Value { get; set; }
		public UIReturnKeyType ReturnKeyType { get; set; }
		public UIKeyboardType KeyboardType { get; set; }
		public event EventHandler Changed;
		public Func<bool> ShouldReturn;
		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = new Field (this);
			cell.TextLabel.Text = string.IsNullOrEmpty (Value) ? Placeholder : Value;
			return cell;
		}
		sealed class Field : UITableViewCell
		{
			readonly EntryElement _owner;
			public Field (EntryElement owner) { _owner = owner; }
			internal override bool CanEnterText => true;
			internal override void EnterText (string text)
			{
				_owner.Value = text;
				_owner.Changed?.Invoke (_owner, EventArgs.Empty);
			}
		}
	}

	public class DialogViewController : UITableViewController
	{
		public void DeselectRow (NSIndexPath indexPath, bool animated) => TableView.DeselectRow (indexPath, animated);
		public class Source : UITableViewSource
		{
			public Source (DialogViewController container) { Container = container; }
			public DialogViewController Container { get; }
			public DialogViewController Controller => Container;
			Section SectionAt (nint section) => Container.Root.Sections[(int)section];
			Element ElementAt (NSIndexPath path) => SectionAt (path.Section).Elements[path.Row];
			public override nint NumberOfSections (UITableView tableView) => Container.Root?.Count ?? 0;
			public override nint RowsInSection (UITableView tableview, nint section) => SectionAt (section).Count;
			public override string TitleForHeader (UITableView tableView, nint section) => SectionAt (section).Caption;
			public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) => ElementAt (indexPath).GetCell (tableView);
			public override void RowSelected (UITableView tableView, NSIndexPath indexPath) => ElementAt (indexPath).Selected (Container, tableView, indexPath);
		}

		public class SizingSource : Source
		{
			public SizingSource (DialogViewController container) : base (container) { }
		}

		public DialogViewController (RootElement root) { Root = root; }
		/// <summary>
		/// The style and pushing arguments are ignored and Style keeps its default, unlike
		/// MonoTouch.Dialog, where the table takes the given style.
		/// </summary>
		public DialogViewController (UITableViewStyle style, RootElement root, bool pushing) { Root = root; }
		public UITableViewStyle Style { get; set; }
		public RootElement Root { get; set; }

		public virtual Source CreateSizingSource (bool unevenRows) => unevenRows ? new SizingSource (this) : new Source (this);

		public override void LoadView ()
		{
			base.LoadView ();
			TableView.Source = CreateSizingSource (false);
			if (Root != null)
				Root.TableView = TableView;
			Title = Title ?? Root?.Caption;
		}

		public void ReloadData () => TableView?.ReloadData ();

		// Selects the row as a tap would, when the table has it.
		public void DidSelectRow (UITableView tableView, NSIndexPath indexPath)
		{
			if (indexPath.Section < Root.Count && indexPath.Row < Root[indexPath.Section].Count)
				tableView.Source.RowSelected (tableView, indexPath);
		}
	}

	public static class UITableViewExtensions
	{
		public static DialogViewController GetActiveController (this UITableView tableView) => (tableView.Source as DialogViewController.Source)?.Container;
	}
}
