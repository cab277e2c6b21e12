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
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_STROKE_COLOR { get; } = UIKit.UIColor.FromRGB (90, 90, 90);
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_TEXT_COLOR { get; } = UIKit.UIColor.FromRGB (0, 0, 0);
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_SELECTED_COLOR { get; } = UIKit.UIColor.FromRGB (0, 122, 255);
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_CENTER_COLOR { get; } = UIKit.UIColor.FromRGB (240, 240, 240);
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_MINOR_COLOR { get; } = UIKit.UIColor.FromRGB (220, 230, 245);
			public UIKit.UIColor THEME_CIRCLE_FIFTHS_MAJOR_COLOR { get; } = UIKit.UIColor.FromRGB (250, 250, 250);
			/// <summary>Label heights relative to the centre label ("CF-LABEL"): all labels share one font.</summary>
			public FontHeights THEME_CIRCLE_FIFTHS_FONT_HEIGHTS { get; } = new FontHeights ();
		}

		public sealed class FontHeights
		{
			public float this [string word] { get { return 1f; } }
		}

		public Strings StringProvider { get; } = new Strings ();

		public sealed class Strings
		{
			public string CFLabel { get { return "Fifths"; } }
		}
	}

	/// <summary>Texts of the controls, with the values they stand for.</summary>
	public static class RuntimeStringDictionary
	{
		/// <summary>Circle of fifths labels from the top clockwise: one name each, then (from 12) both names where a key has two.</summary>
		public static readonly string[] UI_CIRCEL_FIFTH_LABELS_MAJOR = {
			"C", "G", "D", "A", "E", "B", "F♯", "D♭", "A♭", "E♭", "B♭", "F",
			"C", "G", "D", "A", "E", "B/C♭", "F♯/G♭", "D♭/C♯", "A♭", "E♭", "B♭", "F" };

		public static readonly string[] UI_CIRCEL_FIFTH_LABELS_MINOR = {
			"Am", "Em", "Bm", "F♯m", "C♯m", "G♯m", "E♭m", "B♭m", "Fm", "Cm", "Gm", "Dm",
			"Am", "Em", "Bm", "F♯m", "C♯m", "G♯m/A♭m", "E♭m/D♯m", "B♭m/A♯m", "Fm", "Cm", "Gm", "Dm" };

		public static readonly string[] UI_CHORDS_FILTER = { "All", "Major", "Minor", "Dim", "Aug", "7th", "9th", "11th", "13th" };

		public static readonly ChordsFilterMode[] CHORDS_FILTER_MODES = {
			ChordsFilterMode.All, ChordsFilterMode.Major, ChordsFilterMode.Minor, ChordsFilterMode.Diminished, ChordsFilterMode.Augmented,
			ChordsFilterMode.Sevenths, ChordsFilterMode.Ninenths, ChordsFilterMode.Elevenths, ChordsFilterMode.Thirteenths
		};
	}
}
