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
		{}

		public string DefaultLanguage {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ChangeLanguage (string language)
		{
		}

		NSBundle bundle;
		NSBundle englishBundle;

		ResourceManager _manager;
		Action<CultureInfo> _setCultureAction;
	}
}
