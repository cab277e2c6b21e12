using System;
using CoreGraphics;
using UIKit;

namespace PianoCompanion.Screens
{
	/// <summary>The views the scales screen's layout holds (the root button over the list and the details), and what its layout code reads.</summary>
	public sealed partial class Scales
	{
		UIButton btnRootSelector;
		UILabel lblClear;

		public override void LoadView()
		{
			View = new UIView(UIScreen.MainScreen.Bounds);
			btnRootSelector = new UIButton(new CGRect(10, 0, 150, 32));
			View.AddSubview(btnRootSelector);
			lblClear = new UILabel();
		}

		/// <summary>The room above the list and the details: the root button's.</summary>
		protected override nfloat GetTopContentPadding()
		{
			return btnRootSelector.Frame.Bottom;
		}

		/// <summary>The list's background lets the screen's show through.</summary>
		void SetCommonBackground(UITableView table)
		{
			Zendelix.UIColorExtensions.clearColor(table);
		}

		/// <summary>Help and the options (add a custom scale) are offered unless a scale is being chosen for another screen.</summary>
		void ConfigNavBarButtons()
		{
			foreach (var button in NavigationItem.RightBarButtonItems ?? new UIBarButtonItem[0])
				button.Enabled = !_selectMode;
		}

		/// <summary>On low memory the list lets go of its cells; they are made again from the rows when shown.</summary>
		void DisposeViews()
		{
			_scalesTable.ReloadData();
		}
	}
}
