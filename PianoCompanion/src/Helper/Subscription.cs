using PianoCompanion.Engine.Services;

namespace PianoCompanion.Helper
{
	public enum SubscriptionType { ScalesBrowse }

	/// <summary>What the bought products allow: browsing scales (favourites, sort) needs Scales Pro.</summary>
	public sealed class Subscription
	{
		public static readonly Subscription Validator = new Subscription();

		public bool IsValid(SubscriptionType type)
		{
			return Zendelix.Services.Container.Instance.Get<Settings>().HasScalesPro;
		}
	}

	/// <summary>Analytics events: accepted and dropped, as the other analytics calls are.</summary>
	public static class Statistics
	{
		public static void TSetEvent(string name, string value)
		{
		}
	}

	public static class Localizator
	{
		public static string CurrentLanguage { get { return System.Globalization.CultureInfo.CurrentUICulture.Name; } }
	}
}
