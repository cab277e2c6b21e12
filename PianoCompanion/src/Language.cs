using CoreGraphics;
using UIKit;

namespace PianoCompanion
{
	/// <summary>The texts of the fingering screen.</summary>
	public sealed class Language
	{
		public static Language Current { get; } = new Language();

		public string Fingerings => "Fingerings";
	}

	/// <summary>The app's colours.</summary>
	public sealed class OwnerTheme
	{
		public static OwnerTheme Current { get; } = new OwnerTheme();

		public CGColor CommonTextColor => new CGColor(0.2f, 0.2f, 0.2f);
	}

	public static class ThemeExtensions
	{
		public static UIColor ToUI(this CGColor color)
		{
			return UIColor.FromRGBA(color.Red, color.Green, color.Blue, color.Alpha);
		}

		/// <summary>The screens' common background colour.</summary>
		public static void SetCommonBackgroundColor(this UIView view)
		{
			view.BackgroundColor = Helper.ZendelixTheme.BackgroundColor;
		}

		/// <summary>No art here: the background stays plain.</summary>
		public static void MakeGeneralBackgroudGradient(this UIView view) { }
	}
}
