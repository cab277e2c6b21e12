/*
 * Service contracts for ads, form progress, localization, logging, network state, string
 * serialization and settings storage. ServiceClient, AppRater and Logger consume these through the
 * interfaces.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

using UIKit;

namespace Zendelix.Services
{
    public interface IAdProvider
    {
        Task<bool> TryShow(UIViewController controller);

        Task<bool> TryShowInMenu(UIViewController controller);

        Task<bool> AdsAvailable(PopupAdPlacement placement);

        /// <summary>
        /// The activity is an untyped object, matching what IAdActivityProvider.GetCurrentActivity
        /// returns.
        /// </summary>
        void ShowAd(PopupAdPlacement placement, object activity);
    }

    public interface IAdActivityProvider
    {
        object GetCurrentActivity();
    }

    public interface IFormPresenter
    {
        /// <summary>
        /// ctx defaults to null and delay to 300; what they mean is up to the implementation.
        /// </summary>
        Task WithProgress(Func<Task> fn, Context ctx = null, int delay = 300);
    }

    public interface ILocalization
    {
        string GetString(string key);

        string Get(string key);

        string DefaultLanguage { get; }
        
        void ChangeLanguage(string language);
    }

    public interface ILogger
    {
        void Error(Exception ex);

        void Error(string format, params object[] args);
    }

    public interface INetworkService
    {
        bool IsInternetAvailable { get; }
    }

    public interface ISerializer
    {
        string ToString(object value);

        /// <summary>
        /// ServiceClient wraps ToString and FromString to turn request bodies into text and
        /// response text into objects.
        /// </summary>
        T FromString<T>(string value);
    }

    public interface ISettingsManager
    {
        void SetString(string key, string value);

        string GetString(string key, string defaultValue = null);

        void SetObject(string key, object value);

        T GetObject<T>(string key);

        PianoCompanion.Engine.Services.Settings Settings { get; set; }

        void SetSerializer<T>();

        /// <summary>
        /// property is an expression that selects which Settings member the value belongs to.
        /// </summary>
        void Save<T>(T value, Expression<Func<PianoCompanion.Engine.Services.Settings, T>> property);

        Task LoadZendelixSettings();
    }
}
