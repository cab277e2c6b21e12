using UIKit;

namespace Zendelix
{
	public static class UIColorExtensions
	{
		/// <summary>
		/// Clears a table's background, so that the screen behind it shows through.
		/// </summary>
		public static void clearColor(UITableView tableView)
		{
			tableView.BackgroundColor = UIColor.Clear;
			tableView.BackgroundView = null;
		}
	}
}
