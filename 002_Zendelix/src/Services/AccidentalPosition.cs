using System.Runtime.CompilerServices;
using Zendelix.Helper;

namespace Zendelix.Services
{
	public sealed class AccidentalPosition
	{
		[MethodImpl (MethodImplOptions.NoInlining)]
		public AccidentalPosition (int position)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public AccidentalPosition (int position, AccidentalType type)
		{
		}

		public int Position {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
			}
		}

		public AccidentalType Accidental {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
			}
		}

		int _position;
		AccidentalType _accidental;
	}
}
