namespace Zendelix.Services
{
    public sealed class AppRater
    {
        private ISettingsManager _settings;
        private ILocalization _localization;
        private Workspace _workspace;
        private string _appName;
        private int _actionCounter;

        public AppRater(ISettingsManager settings, ILocalization localization, Workspace workspace, int max = 10)
        {
            this._settings = settings;
            this._localization = localization;
            this._workspace = workspace;
            this._appName = "";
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
            set
            {
                this._settings.SetObject("AppLaunchCounterV110", value);
            }
        }

        internal string AppLastRatedVersion
        {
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
            get;
        }

        public void Started()
        {
        }

        public void OnFeedbackTapped(bool isFromBanner)
        {
            this.AppRaterShown = this.Now;
        }

        public void OnRateAppTapped(bool isFromBanner)
        {
        }
    }
}
