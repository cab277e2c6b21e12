/*
 * The app's service entry: the user's preferences, and the workspace's tracking and error
 * reporting, with lookups in the project's registry (Zendelix's Container), so that it hands out the
 * same instances as every other locator.
 */
using System;
using Zendelix.Services;

namespace PianoCompanion.Helper
{
	public sealed class SE
	{
		public static SE Instance { get; set; }

		public UserPreferences UserPreferences { get; }

		public SE(UserPreferences userPreferences)
		{
			UserPreferences = userPreferences;
		}

		public void Track(string action)
		{
			Workspace.Instance.Track(action);
		}

		public void ReportError(Exception ex)
		{
			Workspace.Instance.ReportError(ex);
		}

		public T Resolve<T>()
		{
			return Container.Instance.Get<T>();
		}
	}

	/// <summary>
	/// Reads the project's registry (Zendelix's Container) for the screens that ask it by type.
	/// </summary>
	public static class DIContainer
	{
		public static T Resolve<T>()
		{
			return Container.Instance.Get<T>();
		}
	}
}

namespace PianoCompanion.Helper
{
	using System.Threading.Tasks;

	/// <summary>
	/// The user's preferences: the words added since the last prompt and the rate prompt, decided
	/// by Zendelix's AppRater.
	/// </summary>
	public sealed class UserPreferences
	{
		readonly AppRater _rater;

		public UserPreferences(AppRater rater)
		{
			_rater = rater;
		}

		public int AddedWordsCount { get; set; }

		public Task TryToShowAppRate()
		{
			if (!_rater.IsReadyForPrompt)
				return Task.CompletedTask;
			_rater.AppRaterShown = _rater.Now;
			var alert = new UIKit.UIAlertView { Title = "Rate".Localized(), Message = "Do you enjoy the app? Please rate it.".Localized() };
			alert.AddButton("No, thanks".Localized());
			alert.AddButton("Rate".Localized());
			alert.Clicked += (sender, e) =>
			{
				if (e.ButtonIndex != 1)
					return;
				_rater.OnRateAppTapped(false);
				UIKit.UIApplication.SharedApplication.OpenUrl(new Foundation.NSUrl(AppSettings.Vars.ItunesAppAddress));
			};
			alert.Show();
			return Task.CompletedTask;
		}
	}
}
