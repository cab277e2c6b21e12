using System;
using System.Collections.Generic;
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

		public static event EventHandler<EventArgs> FavouriteScalesChanged
		{
			add { ScaleService.FavouriteScalesChanged += value; }
			remove { ScaleService.FavouriteScalesChanged -= value; }
		}
	}
}
