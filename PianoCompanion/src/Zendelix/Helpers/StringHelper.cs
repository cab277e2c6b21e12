/*
 * Finds each ×, flat, natural, sharp or note symbol in an attributed string's text and sets the
 * font named fontName, at font's point size, on a one-character range per match.
 */
using System;
using UIKit;
using System.Text.RegularExpressions;
using Foundation;

namespace Zendelix.Helpers
{
	public static class StringHelper
	{
		static void ApplySharpFlatFont (NSMutableAttributedString s, UIFont font, string fontName, UIColor c, int offset = 0)
		{
			var range = new Regex ("×|♭|♮|♯|♩|♪|♫|♬").Matches (s.Value);
			int count = 0;
			foreach (Match item in range) {
				int location = item.Index;
				++count;

				s.AddAttribute (UIStringAttributeKey.Font, UIFont.FromName (fontName, font.PointSize), new NSRange (location + offset, 1));
			}
				
		}

	}
}
