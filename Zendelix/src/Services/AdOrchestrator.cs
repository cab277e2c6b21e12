/*
 * Ad pacing state with fields for a settings manager, an AppRater, ad intervals, an action cap and
 * the last shown ad. The constructor's intervals default to 180 and 40.
 */
namespace Zendelix.Services
{
    public sealed class AdOrchestrator
    {
        private readonly long AD_INTERVAL;

        private readonly long AD_INTERVAL_MENU;

        private readonly long MAX_ACTIONS;

        private ISettingsManager _settings;

        private AppRater _rater;

        private long _adShown;
        internal long Now {
            get{
                return 0;
            }
        }

        public AdOrchestrator(ISettingsManager settings, AppRater rater, long adInterval = 180L, long adIntervalMenu = 40L)
		{
          
        }
    }
}
