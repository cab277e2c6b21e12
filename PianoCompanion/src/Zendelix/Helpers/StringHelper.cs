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
		static void ApplySharpFlatFont (NSMutableAttributedString attributedString, UIFont font, string fontName, UIColor color, int offset = 0)
		{
			var matches = new Regex ("×|♭|♮|♯|♩|♪|♫|♬").Matches (attributedString.Value);
			int count = 0;
			foreach (Match item in matches) {
				int location = item.Index;
				++count;

				attributedString.AddAttribute (UIStringAttributeKey.Font, UIFont.FromName (fontName, font.PointSize), new NSRange (location + offset, 1));
			}
				
		}

	}
}
