/*
 * Decides which main-menu cells are no longer needed: Rate once the user has rated this version,
 * Full Version once everything is bought.
 */
using Zendelix.Services;
using MenuItemType = PianoCompanion.Screens.Main.MenuItemType;

namespace PianoCompanion.Engine.Services
{
	public sealed class RateManager
	{
		public static RateManager Instance { get; set; }

		readonly ISettingsManager _settingsManager;
		readonly Settings _settings;

		public RateManager(ISettingsManager settingsManager, Settings settings)
		{
			_settingsManager = settingsManager;
			_settings = settings;
		}

		public bool IsCellRemoved(MenuItemType type)
		{
			if (type == MenuItemType.Rate)
				return !string.IsNullOrEmpty(_settingsManager.GetString("AppLastRatedVersionV110"));
			return type == MenuItemType.FullVersion && _settings.AllInOne;
		}
	}
}
