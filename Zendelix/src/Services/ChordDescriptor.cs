/*
 * Holds chord naming data: arrays of short and long names, an array of toggle actions each paired
 * with a degree, and a nested value for inversion results.
 */
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
	public struct ActionDegree
	{
		public ToggleAction Action {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public int Degree {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		ToggleAction _action;
		int _degree;
	}

	public sealed class ChordDescriptor
	{
		public string[] Names {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public string[] LongNames {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public ActionDegree[] Actions {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		/// <summary>
		/// A plain mutable value with public fields; each copy made by assignment is independent of
		/// the others.
		/// </summary>
		public struct InversionData
		{
			[MethodImpl (MethodImplOptions.NoInlining)]
			public InversionData (float average, int inversion, int closestWidth)
			{
				Average = average;
				Inversion = inversion;
				ClosestWidth = closestWidth;
			}

			public float Average;
			public int Inversion;
			public int ClosestWidth;
		}

		string[] _names;
		string[] _longNames;
		ActionDegree[] _actions;
	}
}
