/*
 * UI colours: a dark grey for control backgrounds, and a chord colour by kind. A null chord gets
 * the control grey, and major is tested before minor.
 */
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
	public static class StaticResources
	{
		public static class Controls
		{
			public static readonly UIColor BackgroundControlColor = UIColor.FromRGB (40, 40, 40);

			/// <summary>A chord's colour by its kind: major, minor, or other.</summary>
			public static UIColor BackgroundChord (Chord chord)
			{
				return chord == null ? BackgroundControlColor : chord.IsMajor ? UIColor.FromRGB (60, 110, 170) : chord.IsMinor ? UIColor.FromRGB (90, 150, 90) : UIColor.FromRGB (150, 100, 60);
			}
		}
	}
}
