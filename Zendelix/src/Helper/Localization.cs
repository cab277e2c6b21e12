/*
 * Looks up localized strings through an optional ResourceManager for a culture chosen at run time,
 * and falls back to the key itself when there is no manager or no entry. ChangeLanguage sets the
 * lookup culture and passes it to an optional callback.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;

using Foundation;

using Zendelix.Services;

namespace Zendelix.Helper
{
	public sealed class Localization : ILocalization
	{
		[MethodImpl (MethodImplOptions.NoInlining)]
		public Localization (ResourceManager manager = null, Action<CultureInfo> setCultureAction = null)
		{
			_manager = manager;
			_setCultureAction = setCultureAction;
			// Taken once at construction from the current UI culture, for example "en" for en-US,
			// and not updated by ChangeLanguage.
			DefaultLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		public string DefaultLanguage {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ChangeLanguage (string language)
		{
			// An unknown culture name throws CultureNotFoundException before the callback runs, so
			// the previous culture stays in place.
			_culture = new CultureInfo (language);
			_setCultureAction?.Invoke (_culture);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public string GetString (string key)
		{
			// Until ChangeLanguage runs, _culture is null, and ResourceManager then uses the
			// current UI culture.
			return _manager?.GetString (key, _culture) ?? key;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public string Get (string key)
		{
			return GetString (key);
		}

		NSBundle bundle;
		NSBundle englishBundle;

		ResourceManager _manager;
		Action<CultureInfo> _setCultureAction;
		CultureInfo _culture;
	}
}
