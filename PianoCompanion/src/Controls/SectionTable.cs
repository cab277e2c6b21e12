using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace PianoCompanion.Controls
{
	/// <summary>A row of a section table: its text, the group it is listed under, a badge, and what a tap on it does.</summary>
	public sealed class SectionHolderData
	{
		public string Text { get; set; }

		public string GroupText { get; set; }

		public string BadgeValue { get; set; }

		public Action<NSIndexPath> Selected { get; set; }
	}

	/// <summary>A section of a section table: rows added one after another.</summary>
	public sealed class TableSection
	{
		public List<SectionHolderData> Rows { get; } = new List<SectionHolderData>();

		public TableSection AddNew(SectionHolderData row)
		{
			Rows.Add(row);
			return this;
		}
	}

	/// <summary>A table row; <see cref="ToSectionTable"/> makes a table of sections of such rows.</summary>
	public sealed class UITableViewRow
	{
		public SectionTable ToSectionTable()
		{
			return new SectionTable();
		}
	}

	/// <summary>
	/// A table of sections of rows, one section to begin with. Its table lists the rows of all sections in order, grouped
	/// by group text: each group under its text, where it first appears. Each row shows its text and badge.
	/// </summary>
	public sealed class SectionTable : UITableViewSource
	{
		public List<TableSection> Sections { get; } = new List<TableSection> { new TableSection() };

		public UITableView Table { get; }

		public SectionTable()
		{
			Table = new UITableView(CGRect.Empty) { Source = this };
		}

		List<SectionHolderData>[] Groups => Sections.SelectMany(s => s.Rows).GroupBy(r => r.GroupText).Select(g => g.ToList()).ToArray();

		SectionHolderData Row(NSIndexPath path) => Groups[path.Section][path.Row];

		public override nint NumberOfSections(UITableView tableView) => Groups.Length;

		public override nint RowsInSection(UITableView tableview, nint section) => Groups[section].Count;

		public override string TitleForHeader(UITableView tableView, nint section) => Groups[section][0].GroupText;

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			var row = Row(indexPath);
			var cell = new UITableViewCell(UITableViewCellStyle.Value1, "SectionHolder");
			cell.TextLabel.Text = row.Text;
			cell.DetailTextLabel.Text = row.BadgeValue;
			return cell;
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			Row(indexPath).Selected?.Invoke(indexPath);
		}
	}
}
