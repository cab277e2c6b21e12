using System;
using System.Linq;
using CoreGraphics;
using UIKit;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using PianoCompanion.Engine;

namespace PianoCompanion.Screens
{
	public sealed partial class ReverseScales
	{
		UIView viewPiano;
		ReverseScalesDialog _dialog;
		Chord _chord;

		/// <summary>The keyboard, the favourites and sort buttons (the favourites button two levels inside its container), the list.</summary>
		void CreateViews()
		{
			viewPiano = new UIView(new CGRect(0, 0, 600, 120));
			View.AddSubview(viewPiano);
			btnFavourites = new UIButton();
			btnFavourites.SetTitle("Favourites", UIControlState.Normal);
			btnSortAlpha = new UIButton();
			btnSortAlpha.SetTitle("Sort", UIControlState.Normal);
			var holder = new UIView();
			holder.AddSubview(btnFavourites);
			var container = new UIControl();
			container.AddSubview(holder);
			container.AddSubview(btnSortAlpha);
			View.AddSubview(container);
			_refreshScalesThrottle = new Throttle<Chord>(chord => { _chord = chord; RefreshScales(); });
			DataSource.FavouriteScalesChanged += HandleFavouriteScalesChanged;
		}

		void HandleFavouriteScalesChanged(object sender, EventArgs e)
		{
			InvokeOnMainThread(() => { RefreshScales(); ShowFavourite(); });
		}

		/// <summary>The favourites button is on while the selected scale is a favourite; the details show it anew.</summary>
		void ShowFavourite()
		{
			var scale = VCPiano.GetSelectedScale();
			btnFavourites.Selected = scale != null && DataSource.ScaleService.FavouriteScales.Any(f => f.Id == scale.Id);
			if (scale != null)
				_container.AutoSelectedScale = scale;
		}

		void ConfigNavBarButtons()
		{
			NavigationItem.Title = "Reverse Scale Lookup";
			NavigationItem.RightBarButtonItem = new UIBarButtonItem("Chord", UIBarButtonItemStyle.Plain, (sender, e) => ChooseChord());
		}

		/// <summary>The common chords on the lowest chosen key (else C), in an action sheet.</summary>
		void ChooseChord()
		{
			var chords = Zendelix.Services.Container.Instance.Get<ChordService>().GetChords(VCPiano.SelectedPitchClasses.DefaultIfEmpty(0).First(), ChordsFilterMode.All).Where(c => c.IsCommon).ToArray();
			var sheet = new UIActionSheet("Chord");
			foreach (var chord in chords)
				sheet.AddButton(chord.Name);
			sheet.Clicked += (sender, e) => {
				if (e.ButtonIndex < chords.Length)
					ShowChordScales(chords[e.ButtonIndex]);
			};
			sheet.ShowInView(View);
		}

		protected override nfloat GetTopContentPadding()
		{
			return btnSortAlpha.Hidden ? 0 : 44;
		}

		void PromoScalesAction(object sender, EventArgs e)
		{
			Alert("Scales Pro", "Favourites and sorting come with Scales Pro.");
		}

		/// <summary>Lists the scales holding the chosen chord's notes, else the pressed keys'.</summary>
		public void RefreshScales()
		{
			var notes = _chord != null ? _chord.Notes : VCPiano.SelectedPitchClasses;
			DataSource.Scales = DataSource.ScaleService.FindScales(notes);
			DataSource.SortFavouriteScales();
			_dialog.RefreshScales();
		}

		/// <summary>The scale picked becomes the keyboard's selected scale, which the favourites button adds or removes; the details show it.</summary>
		public void ShowDetails(Scale scale)
		{
			VCPiano.SelectedScale = scale;
			ShowFavourite();
		}

		void ReleaseDesignerOutlets()
		{
			DataSource.FavouriteScalesChanged -= HandleFavouriteScalesChanged;
		}

		public sealed partial class ReverseScalesDialog
		{
			readonly UITextField SearchBox = new UITextField();
			ReverseScales _owner;

			void SearchBoxChanged(object sender, EventArgs e)
			{
			}

			sealed class IndentSelectorElementCell : UITableViewCell
			{
			}
		}
	}

	/// <summary>The details of a scale found by its notes.</summary>
	public sealed class ReverseScaleInfo : ScaleInfo
	{
	}

	static class ReverseScalesExtensions
	{
		public static UIView GetSuperView(this UIView view, int levels)
		{
			return levels == 0 || view == null ? view : view.Superview.GetSuperView(levels - 1);
		}
	}
}
