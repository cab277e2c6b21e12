using System;
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Helper
{
	/// <summary>The scales the scales screen shows, and the favourites' change event of the scale service.</summary>
	public static class DataSource
	{
		public static ScaleService ScaleService
		{
			get { return Zendelix.Services.Container.Instance.Get<ScaleService>(); }
		}

		public static List<Scale> Scales { get; set; }

		public static bool IsFavouuterScaleListValid { get; set; }

		public static ScalesSortOrder ScalesSortOrder { get; set; }

		public static string ScalesGroupedLang { get; set; }

		public static void AddScaleToFavourites(Scale scale) { if (scale != null) ScaleService.AddRemoveFavouriteScale(scale.Id, false); }

		public static void RemoveScaleToFavourites(Scale scale) { if (scale != null) ScaleService.AddRemoveFavouriteScale(scale.Id, true); }

		/// <summary>Orders the listed scales by name, or by type and then name.</summary>
		public static void SortFavouriteScales()
		{
			Scales = (ScalesSortOrder == ScalesSortOrder.Alpha ? Scales.OrderBy(scale => scale.ToString()) : Scales.OrderBy(scale => scale.Name).ThenBy(scale => scale.ToString())).ToList();
		}

		public static event EventHandler<EventArgs> FavouriteScalesChanged
		{
			add { ScaleService.FavouriteScalesChanged += value; }
			remove { ScaleService.FavouriteScalesChanged -= value; }
		}
	}

	public enum ScalesSortOrder { Alpha, GroupAlpha }
}
