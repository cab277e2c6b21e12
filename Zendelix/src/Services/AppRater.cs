/*
 * Tracks launches and rating-prompt state in ISettingsManager under keys ending in V110. Started
 * adds one to the stored launch count. IsReadyForPrompt becomes true once that count reaches _max,
 * but only while no prompt time and no rated version are stored. OnFeedbackTapped and
 * OnRateAppTapped both store the current Unix time as the prompt time, which ends prompting;
 * rating also records the workspace app version. IsReadyForBanner looks only at the workspace
 * user's rating and elapsed hours.
 */
namespace Zendelix.Services
{
    public sealed class AppRater
    {
        private ISettingsManager _settings;
        private ILocalization _localization;
        private Workspace _workspace;
        private string _appName;
        private int _actionCounter;
        /// <summary>
        /// Launch count needed before the prompt; defaults to 10.
        /// </summary>
        private readonly int _max;

        public AppRater(ISettingsManager settings, ILocalization localization, Workspace workspace, int max = 10)
        {
            this._settings = settings;
            this._localization = localization;
            this._workspace = workspace;
            this._appName = "";
            this._max = max;
        }

        internal long AppFirstLaunch
        {
            set
            {
                this._settings.SetObject("AppFirstLaunchV110", value);
            }
        }

        internal long AppLaunchCounter
        {
            get
            {
                return this._settings.GetObject<long>("AppLaunchCounterV110");
            }
            set
            {
                this._settings.SetObject("AppLaunchCounterV110", value);
            }
        }

        internal string AppLastRatedVersion
        {
            get
            {
                return this._settings.GetString("AppLastRatedVersionV110");
            }
            set
            {
                this._settings.SetString("AppLastRatedVersionV110", value);
            }
        }

        internal long AppRaterLaunchDelay
        {
            set
            {
            }
        }

        internal long AppRaterShown
        {
            get
            {
                return this._settings.GetObject<long>("AppRaterShownV110");
            }
            set
            {
                this._settings.SetObject("AppRaterShownV110", value);
            }
        }

        internal long VersionFirstLaunch
        {
            set
            {
                this._settings.SetObject("VersionFirstLaunchV110", value);
            }
        }

        internal long VersionLaunchCounter
        {
            set
            {
                this._settings.SetObject("VersionLaunchCounterV110", value);
            }
        }

        internal long VersionActionCounter
        {
            set
            {
                this._settings.SetObject("VersionActionCounterV110", value);
            }
        }

        public bool IsReadyForBanner
        {
            get
            {
                // A null User counts as rating 0, so it gets no banner. For example, rating 4.5
                // with 120 passed hours gives true, while 4.5 with 99 hours gives false.
                if ((this._workspace.User?.Rating ?? 0.0) >= 4.0)
                {
                    User user = this._workspace.User;
                    double passedHours = (user != null ? user.PassedTime.TotalHours : 0.0);
                    if (passedHours >= 100.0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal long Now
        {
            // Seconds since the Unix epoch in UTC; for any current time this is non-zero, which is
            // what marks the prompt as shown.
            get { return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>
        /// The user is asked once, after the app has been launched as often as the maximum.
        /// </summary>
        public bool IsReadyForPrompt
        {
            // With the default max of 10, the tenth Started call brings the count to 10, and the
            // prompt becomes ready if AppRaterShown is still 0 and no rated version is stored.
            get { return this.AppLaunchCounter >= this._max && this.AppRaterShown == 0 && string.IsNullOrEmpty(this.AppLastRatedVersion); }
        }

        public void Started()
        {
            // Reads the stored count and writes it back one higher.
            this.AppLaunchCounter = this.AppLaunchCounter + 1;
        }

        public void OnFeedbackTapped(bool isFromBanner)
        {
            this.AppRaterShown = this.Now;
        }

        public void OnRateAppTapped(bool isFromBanner)
        {
            this.AppRaterShown = this.Now;
            // Storing the version keeps IsReadyForPrompt false even if AppRaterShown is later
            // reset to 0.
            this.AppLastRatedVersion = this._workspace.AppVersion;
        }
    }
}
