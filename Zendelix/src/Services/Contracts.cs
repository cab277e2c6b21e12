using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

using UIKit;

namespace Zendelix.Services
{
    public interface IAdProvider
    {
        Task<bool> TryShow(UIViewController p0);

        Task<bool> TryShowInMenu(UIViewController p0);

        Task<bool> AdsAvailable(PopupAdPlacement placement);

        void ShowAd(PopupAdPlacement placement, object activity);
    }

    public interface IAdActivityProvider
    {
        object GetCurrentActivity();
    }

    public interface IFormPresenter
    {
        Task WithProgress(Func<Task> fn, Context ctx = null, int delay = 300);
    }

    public interface ILocalization
    {
        string GetString(string p0);

        string Get(string key);

        string DefaultLanguage { get; }
        
        void ChangeLanguage(string p0);
    }

    public interface ILogger
    {
        void Error(Exception p0);

        void Error(string p0, params object[] p1);
    }

    public interface INetworkService
    {
        bool IsInternetAvailable { get; }
    }

    public interface ISerializer
    {
        string ToString(object p0);

        T FromString<T>(string p0);
    }

    public interface ISettingsManager
    {
        void SetString(string p0, string p1);

        string GetString(string p0, string p1 = null);

        void SetObject(string p0, object p1);

        T GetObject<T>(string p0);

        PianoCompanion.Engine.Services.Settings Settings { get; set; }

        void SetSerializer<T>();

        void Save<T>(T value, Expression<Func<PianoCompanion.Engine.Services.Settings, T>> property);

        Task LoadZendelixSettings();
    }
}
