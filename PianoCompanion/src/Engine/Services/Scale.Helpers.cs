/*
 * Holds custom and removed flags, an empty-safe step list, note building from steps, and name
 * ordering for scales.
 */
using System;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public sealed partial class Scale
	{
		public bool IsCustom { get; set; }

		public bool IsRemoved { get; set; }

		internal int[] OpenIntervals {
			get {
				return intervals ?? new int[0];
			}
		}

		static Semitone[] forumlaFromIntervals (int note, int[] intervals)
		{
			var formula = new Semitone[intervals.Length];
			// Each element takes the running note before its own step is added: start 0, steps
			// 2,2,1 gives 0,2,4.
			for (int i = 0; i < intervals.Length; note += intervals [i], i++)
				formula [i] = (Semitone)note;
			return formula;
		}

		public int CompareTo (object obj)
		{
			var other = obj as Scale;
			return other == null ? 1 : string.Compare (name, other.name, StringComparison.Ordinal);
		}
	}
}
