using PianoCompanion.Engine.Services;

namespace PianoCompanion.Engine
{
	/// <summary>The app's services as the controls read them: the theme and the engine settings registered at start.</summary>
	public sealed class MainServices
	{
		public static readonly MainServices mainServices = new MainServices ();

		public ThemeColors Theme { get; } = new ThemeColors ();

		public Settings Settings {
			get { return Zendelix.Services.Container.Instance.Get<Settings> (); }
		}

		public sealed class ThemeColors
		{
			public UIKit.UIColor THEME_PRIMARY_COLOR { get; } = UIKit.UIColor.FromRGB (0, 122, 255);
		}
	}

	/// <summary>Texts of the controls, with the values they stand for.</summary>
	public static class RuntimeStringDictionary
	{
		public static readonly string[] UI_CHORDS_FILTER = { "All", "Major", "Minor", "Dim", "Aug", "7th", "9th", "11th", "13th" };

		public static readonly ChordsFilterMode[] CHORDS_FILTER_MODES = {
			ChordsFilterMode.All, ChordsFilterMode.Major, ChordsFilterMode.Minor, ChordsFilterMode.Diminished, ChordsFilterMode.Augmented,
			ChordsFilterMode.Sevenths, ChordsFilterMode.Ninenths, ChordsFilterMode.Elevenths, ChordsFilterMode.Thirteenths
		};
	}
}
