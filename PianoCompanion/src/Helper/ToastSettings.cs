/*
 * Write-only holder for toast options: a duration, a gravity and a position.
 */
using UIKit;
using CoreGraphics;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Helper
{
	public sealed class ToastSettings
	{
		#region Ctor

		[MethodImpl (MethodImplOptions.NoInlining)]
		public ToastSettings ()
		{

		}
		#endregion

		#region Fields
		private int _duration;
		ToastGravity _gravity;
		CGPoint _position;

		#endregion

		#region Properties

		public int Duration {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { _duration = value; }
		}

		/// <summary>
		/// Returns the stored duration unchanged as a double, so a Duration of 3 reads back as 3.0
		/// with no unit conversion.
		/// </summary>
		public double DurationSeconds {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return _duration; }
		}

		public ToastGravity Gravity {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { _gravity = value; }
		}
		public CGPoint Position {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { _position = value; }
		}
		#endregion
	}
}
