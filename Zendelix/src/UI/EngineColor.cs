/*
 * Describes a color as red, green, blue and alpha bytes from 0 to 255, plus an integer Value and a
 * ColorMode. The constructor defaults alpha to 255 and the mode to ColorMode.Value. Every property
 * can only be set from inside the class, and White is a static read-only field.
 */
using System.Runtime.CompilerServices;
using UIKit;

namespace Zendelix.UI
{
	public sealed class EngineColor
	{
		[MethodImpl (MethodImplOptions.NoInlining)]
		public EngineColor (byte R, byte G, byte B, byte A = 255, ColorMode colorMode = ColorMode.Value)
		{ }

		public byte R {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

		public byte G {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

		public byte B {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

		public byte A {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

		public int Value {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}

		public ColorMode Mode {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		byte _red;
		byte _green;
		byte _blue;
		byte _alpha;
		int _value;
		ColorMode _mode;

		public static readonly EngineColor White;
	}
}
