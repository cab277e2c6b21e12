/*
 * Builds a modal menu with MonoTouch.Dialog. Callers make StringElements with the Create methods,
 * group them with CreateSection, and pass the sections to LaunchModal, which presents a Menu from
 * the presenter. Tapping an element dismisses the menu, runs the Closed callback given to
 * LaunchModal, then runs the element's own selected action.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls
{
	/// <summary>Builds a modal menu of rows in sections; a tap on a row closes the menu and runs the row's action.</summary>
	public static class UITableSource
	{
		public static class Factory
		{
			public sealed class Section : MonoTouch.Dialog.Section
			{
			}

			public sealed class StringElement : Element
			{
				public Action selected;
				public string iconFile;

				public StringElement(string caption) : base(caption)
				{
				}

				public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
				{
					// The cast means an element must sit in a Menu made by LaunchModal; under any
					// other DialogViewController it throws InvalidCastException.
					dvc.DismissViewController(true, null);
					((Menu)dvc).Closed?.Invoke();
					selected?.Invoke();
				}
			}

			sealed class Menu : DialogViewController
			{
				/// <summary>
				/// May be null; it is invoked with a null check.
				/// </summary>
				public Action Closed;

				public Menu(RootElement root) : base(root)
				{
				}
			}

			public static StringElement CreateStringElement(string caption, bool destructive, bool accessory)
			{
				return new StringElement(caption);
			}

			public static StringElement CreateStringRepeaterElement(string[] lines, bool destructive, bool accessory)
			{
				// The lines become one caption, separated by newlines; for example {"a","b"} gives
				// "a\nb".
				return new StringElement(string.Join("\n", lines));
			}

			public static Section CreateSection(StringElement[] elements, string header, string footer)
			{
				var section = new Section { Caption = header };
				section.AddAll(elements);
				return section;
			}

			public static void LaunchModal(List<Section> sections, string title, CGRect from, UIViewController presenter, Action closed)
			{
				var root = new RootElement(title);
				foreach (var section in sections)
					root.Add(section);
				presenter.PresentViewController(new Menu(root) { Title = title, Closed = closed }, true, null);
			}
		}
	}
}
