using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public static class ChordExtensions
	{
		static readonly int[] naturalSemitones = { 0, 2, 4, 5, 7, 9, 11 };

		/// <summary>Semitones above C of a staff position (0 = C) with its accidental.</summary>
		internal static int SemitonesOf (AccidentalPosition degree)
		{
			int semitones = naturalSemitones [degree.position % 7] + 12 * (degree.position / 7);
			if (degree.accidental == AccidentalType.Sharp)
				semitones++;
			else if (degree.accidental == AccidentalType.Flat)
				semitones--;
			return semitones;
		}

		/// <summary>One degree per formula step, taking the accidental given for its position.</summary>
		public static AccidentalPosition[] createDegrees (this int[] formula, AccidentalPosition[] accidentals)
		{
			return formula.Select ((_, i) => new AccidentalPosition (i, accidentals.Where (a => a.position == i).Select (a => a.accidental).FirstOrDefault ())).ToArray ();
		}

		public static AccidentalPosition[] createDegrees (this int[] formula, AccidentalPosition[] accidentals, bool isRelativeMinor)
		{
			return formula.createDegrees (accidentals);
		}

		public static AccidentalPosition[] createDegrees (this int[] formula, int position, int type)
		{
			return formula.createDegrees (new[] { new AccidentalPosition (position, (AccidentalType)type) });
		}

		public static AccidentalPosition[] shift (this AccidentalPosition[] degrees, int offset)
		{
			return degrees.Select (d => new AccidentalPosition (d.position + offset, d.accidental)).ToArray ();
		}

		/// <summary>Rotates the notes by the given number of inversions.</summary>
		public static int[] inversionTransform (this int[] formula, int inversion)
		{
			int n = formula.Length;
			return n == 0 ? formula : formula.Skip (inversion % n).Concat (formula.Take (inversion % n)).ToArray ();
		}

		public static List<AccidentalPosition> inversionTransform (this List<AccidentalPosition> accidentals, int inversion)
		{
			int n = accidentals.Count;
			return n == 0 ? accidentals : accidentals.Skip (inversion % n).Concat (accidentals.Take (inversion % n)).ToList ();
		}

		/// <summary>Moves the notes up by the pitch class of the scale root, within one octave.</summary>
		public static int[] inversionTransformScale (this int[] formula, Semitone root)
		{
			return formula.Select (f => (f + (int)root) % 12).ToArray ();
		}

		/// <summary>Semitones of the natural notes from start up to (not including) end.</summary>
		public static int[] buildNotes (this int start, int end)
		{
			return naturalSemitones.Where (s => s >= start && s < end).ToArray ();
		}
	}

	public static class TriadModeFactory
	{
		public static AccidentalPosition[] Major {
			get {
				return Combine (false, false, false);
			}
		}

		/// <summary>Degrees root, 3rd, 5th and 7th with the chosen alterations.</summary>
		public static AccidentalPosition[] Combine (bool minor3, bool aug5, bool dom7)
		{
			return new[] {
				new AccidentalPosition (0, null),
				new AccidentalPosition (2, minor3 ? AccidentalType.Flat : (AccidentalType?)null),
				new AccidentalPosition (4, aug5 ? AccidentalType.Sharp : (AccidentalType?)null),
				new AccidentalPosition (6, dom7 ? AccidentalType.Flat : (AccidentalType?)null)
			};
		}
	}
}
