/*
 * Exposes a platform culture string together with a language code and a locale code. The public
 * properties can only be set from inside the class, and LocaleCode is not visible outside it.
 */
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
	public sealed class PlatformCulture
    {
		[MethodImpl (MethodImplOptions.NoInlining)]
		public PlatformCulture (string platformCultureString)
		{
		}

        public string PlatformString {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

        public string LanguageCode {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

        string LocaleCode {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			set;
		}

		string _platformString;
		string _languageCode;
		string _localeCode;
    }
}
