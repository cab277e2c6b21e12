/*
 * Works out, once per process, what kind of Apple device the app runs on and how big its main
 * screen is. The static constructor first parses the runtime machine name into a device family and
 * number. It then reads the main screen bounds into width, height and the longer and shorter
 * sides, and derives screen-class flags from the longer side alone. All results sit in static
 * read-only fields, so they are set before any member is first used and stay fixed afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using UIKit;

namespace Zendelix.Helper
{
	public sealed class Compatibility
	{
		static Compatibility ()
		{
			DetectDeviceType (ObjCRuntime.Runtime.MachineName);

			var screenBounds = UIScreen.MainScreen.Bounds;
			SCREEN_WIDTH = (float)screenBounds.Width;
			SCREEN_HEIGHT = (float)screenBounds.Height;
			// Taking max and min makes the flags below independent of the order of width and
			// height, so a 667 by 375 reading still gives a max of 667.
			SCREEN_MAX_LENGTH = (float)Math.Max (screenBounds.Width, screenBounds.Height);
			SCREEN_MIN_LENGTH = (float)Math.Min (screenBounds.Width, screenBounds.Height);
			// Each flag compares the longer side for exact equality with a fixed value: a longer
			// side of 667 sets only IS_IPHONE_6, and one of 812 sets none of these four flags.
			IS_IPHONE_4_OR_LESS = SCREEN_MAX_LENGTH < 568.0;
			IS_IPHONE_5 = SCREEN_MAX_LENGTH == 568.0;
			IS_IPHONE_6 = SCREEN_MAX_LENGTH == 667.0;
			IS_IPHONE_6P = SCREEN_MAX_LENGTH == 736.0;
		}

		#region Sysctl bindings
		/// <summary>
		/// Binds the C sysctlbyname call. The property name is marshalled as a null-terminated ANSI
		/// string, output and oldLen are raw pointers to a result buffer and its size, newp and
		/// newlen supply a value to write, and the call returns 0 on success or -1 on failure.
		/// </summary>
		[DllImport ("/usr/lib/libSystem.dylib", EntryPoint="sysctlbyname")]
		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static extern int sysctlbyname ([MarshalAs (UnmanagedType.LPStr)] string property, nint output,
			nint oldLen, nint newp, uint newlen);
		#endregion

		#region Device detection
		public enum DeviceType
		{
			Unknown,
			iPhone,
			iPod,
			iPad
		}

		public static DeviceType Device {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return deviceType; }
		}

		public static int Version {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return deviceVersion; }
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		static void DetectDeviceType (string rawModel)
		{
			// StartsWith ignores case but Replace is ordinal, so the prefix is stripped only on an
			// exact match. For "iPhone7,2" the steps give "7,2", then "72", so Version is 72. Any
			// other leftover character makes int.Parse throw FormatException, which escapes the
			// static constructor as TypeInitializationException.
			if (rawModel.StartsWith ("iPad", StringComparison.OrdinalIgnoreCase)) {
				deviceVersion = 
					int.Parse (rawModel.Replace ("iPad", string.Empty).Replace (",", string.Empty));
				deviceType = DeviceType.iPad;
			} else if (rawModel.StartsWith ("iPhone", StringComparison.OrdinalIgnoreCase)) {
				deviceVersion = 
					int.Parse (rawModel.Replace ("iPhone", string.Empty).Replace (",", string.Empty));
				deviceType = DeviceType.iPhone;
			} else if (rawModel.StartsWith ("iPod", StringComparison.OrdinalIgnoreCase)) {
				deviceVersion = 
					int.Parse (rawModel.Replace ("iPod", string.Empty).Replace (",", string.Empty));
				deviceType = DeviceType.iPod;
			} else {
				// An unknown model leaves deviceVersion at its default of 0.
				deviceType = Compatibility.DeviceType.Unknown;
			}
		}
		#endregion

		public static readonly float SCREEN_WIDTH;
		public static readonly float SCREEN_HEIGHT;
		public static readonly float SCREEN_MAX_LENGTH;
		public static readonly float SCREEN_MIN_LENGTH;
		public static readonly bool IS_IPHONE_4_OR_LESS;
		public static readonly bool IS_IPHONE_5;
		public static readonly bool IS_IPHONE_6;
		public static readonly bool IS_IPHONE_6P;
		public static readonly bool IS_IPAD_PRO;

		public static bool IsOS5Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsIPhone {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static string OSVersion {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS6Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS6AndLess {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS7Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS8Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS9Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS10_3Plus {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS11 {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool IsOS90or91 {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static UIColor SeparatorColor {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static bool SupportsSequencer {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		static Compatibility.DeviceType deviceType;
		static int deviceVersion;
	}
}
