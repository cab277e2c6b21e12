/*
 * Pairs a position with an optional accidental and orders values by position alone, so sorting
 * ignores the accidental.
 */
using System;
using System.Runtime.CompilerServices;
using Zendelix.Helper;

namespace Zendelix.Services
{
	public struct AccidentalPosition : IComparable
	{
		[MethodImpl (MethodImplOptions.NoInlining)]
		public AccidentalPosition (int position)
		{
			_position = position;
			_accidental = null;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public AccidentalPosition (int position, AccidentalType? type)
		{
			_position = position;
			_accidental = type;
		}

		/// <summary>
		/// These write-only setters share their backing fields with the lower-case position and
		/// accidental properties. Because this is a struct, setting them on a copy leaves the
		/// original unchanged.
		/// </summary>
		public int Position {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				_position = value;
			}
		}

		/// <summary>
		/// Takes a non-nullable value, so it can set the accidental but never clear it; assign null
		/// through accidental instead.
		/// </summary>
		public AccidentalType Accidental {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				_accidental = value;
			}
		}

		public int position {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return _position; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { _position = value; }
		}

		public AccidentalType? accidental {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return _accidental; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { _accidental = value; }
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public int CompareTo (object obj)
		{
			// Positions 3 and 5 give -1. Null or any other type gives 1, which sorts this value
			// after it.
			return obj is AccidentalPosition other ? _position.CompareTo (other._position) : 1;
		}

		int _position;
		AccidentalType? _accidental;
	}
}
