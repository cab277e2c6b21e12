/*
 * Static home for the app's icon drawing routines and a shared image cache. Each icon routine
 * takes a CGContext, the shape of a callback that paints into a graphics context. The main menu
 * passes exactly the internal routines to Elements.GetImage with a size of 33 to get its menu
 * icons. The remaining routines stay private to this class. The cache maps string keys to finished
 * UIImage objects and is shared by every caller in the process.
 */
using System.Collections.Concurrent;
using CoreGraphics;
using UIKit;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Helper
{
	/// <summary>
	/// Provides a caching pool for rendered icon images.
	/// </summary>
	public static class Elements
	{
		/// <summary>
		/// Public and static, so all callers share one cache. ConcurrentDictionary allows reads and
		/// writes from several threads without a separate lock. It holds strong references, so a
		/// stored image stays alive until its entry is removed.
		/// </summary>
		public static readonly ConcurrentDictionary<string, UIImage> _imageCache = new ConcurrentDictionary<string, UIImage>();

		#region icon_chevron_right2

		/// <summary>
		/// NoInlining stops the runtime from inlining this routine into its callers, so it stays a
		/// separate frame in stack traces. Every icon routine in this class carries the same
		/// attribute.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_chevron_right2 (CGContext context)
		{
		}
		#endregion

		#region icon_search

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_search (CGContext context)
		{
		}
		#endregion

		#region icon_star

		/// <summary>
		/// Internal so the main menu can hand it to Elements.GetImage for the Rate item. The other
		/// menu icons below that are internal are exposed for the same kind of use.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_star (CGContext context)
		{
		}
		#endregion

		#region icon_star_empty

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_star_empty (CGContext context)
		{
		}
		#endregion

		#region icon_ok

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_ok (CGContext context)
		{
		}
		#endregion

		#region icon_edit

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_edit (CGContext context)
		{
		}
		#endregion

		#region icon_move

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_move (CGContext context)
		{
		}
		#endregion

		#region icon_play

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_play (CGContext context)
		{
		}
		#endregion

		#region icon_stop

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_stop (CGContext context)
		{
		}
		#endregion

		#region icon_plus_sign

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_plus_sign (CGContext context)
		{
		}
		#endregion

		#region icon_question_sign

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_question_sign (CGContext context)
		{
		}
		#endregion

		#region icon_screenshot

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_screenshot (CGContext context)
		{
		}
		#endregion

		#region icon_plus

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_plus (CGContext context)
		{
		}
		#endregion

		#region icon_minus

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_minus (CGContext context)
		{
		}
		#endregion

		#region icon_unlock

		/// <summary>
		/// Supplies the icon for the Full Version menu item.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_unlock (CGContext context)
		{
		}
		#endregion

		#region icon_undo

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_undo (CGContext context)
		{
		}
		#endregion

		#region icon_sortalph

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_sortalph (CGContext context)
		{
		}
		#endregion

		#region icon_bin

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_bin (CGContext context)
		{
		}
		#endregion

		#region icon_record

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_record (CGContext context)
		{
		}
		#endregion

		#region icon_aboutus

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_aboutus (CGContext context)
		{
		}
		#endregion

		#region icon_chord_progression

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_chord_progression (CGContext context)
		{
		}
		#endregion

		#region icon_chords_dictionary

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_chords_dictionary (CGContext context)
		{
		}
		#endregion

		#region icon_circle_of_fifths

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_circle_of_fifths (CGContext context)
		{
		}
		#endregion

		#region icon_piano2

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_piano2 (CGContext context)
		{
		}
		#endregion

		#region icon_quiz

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_quiz (CGContext context)
		{
		}
		#endregion

		#region icon_reverse_chord_lookup

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_reverse_chord_lookup (CGContext context)
		{
		}
		#endregion

		#region icon_reverse_scale_lookup

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_reverse_scale_lookup (CGContext context)
		{
		}
		#endregion

		#region icon_scales_dictionary

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_scales_dictionary (CGContext context)
		{
		}
		#endregion

		#region icon_settings

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_settings (CGContext context)
		{
		}
		#endregion

		#region icon_share3

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_share3 (CGContext context)
		{
		}
		#endregion

		#region icon_shop2

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void icon_shop2 (CGContext context)
		{
		}
		#endregion

		#region icon_user_library

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void icon_user_library (CGContext context)
		{
		}
		#endregion



		/// <summary>
		/// Paints an icon routine into a square image of the given size, once per routine and size.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public static UIImage GetImage (System.Action<CGContext> icon, nfloat size)
		{
			return _imageCache.GetOrAdd (icon.Method.Name + size, key => {
				UIGraphics.BeginImageContextWithOptions (new CGSize (size, size), false, 0);
				icon (UIGraphics.GetCurrentContext ());
				var image = UIGraphics.GetImageFromCurrentImageContext ();
				UIGraphics.EndImageContext ();
				return image;
			});
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static UIImage GetImage (System.Func<nfloat, UIImage> icon, nfloat size)
		{
			return icon (size);
		}
	}
}
