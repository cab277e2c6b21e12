/*
 * Models a scale as interval steps closed to an octave, the semitones they reach from a start
 * note, and per-degree accidental markings. The first constructor takes a numeric note and
 * explicit accidentals. It runs PrepareIntervals, which derives markings from the closed intervals
 * and stores them through Accidentals, and then the given array replaces them. The second
 * constructor takes a Semitone and a sharp or flat style, builds markings by index and walks the
 * intervals around twelve semitones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public sealed partial class Scale : IComparable
	{

		int id;

		AccidentalPosition[] accidentals;

		int[] intervals;

		int[] notes;

		Scale baseScale;

		string name;

		AccidentalType containsOnly;

		ScaleCharacteristic characteristics;

		bool isDescending;

		#region ScaleProperties

		public int Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		public Semitone Note {
			set {
			}
		}

		/// <summary>
		/// Requires notes to be set through Notes. When it holds exactly seven values, the getter
		/// grows it to eight by appending 12 minus the last value and keeps the longer array, so
		/// later reads skip this step. Example: a last value of 11 appends 1.
		/// </summary>
		public int[] FormulaAsInts {
			get {
				int count = notes.Length;
				if (count > 0) {
					int last = notes [count - 1];
					int length = notes.Length;
					if (count == 7) {
						int[] extended = new int[length + 1];
						Array.Copy (notes, extended, length);
						notes = extended;
						notes [7] = 12 - last;
					}
				}
				return notes;
			}
		}

		public AccidentalPosition[] NotesOnStaff {
			get {
				return accidentals;
			}
		}

		public AccidentalPosition[] AccidentalPositions {
			get {
				return accidentals;
			}
		}

		public AccidentalPosition[] Accidentals {
			set {
				accidentals = value;
			}
		}

		public int[] Intervals {
			set {
				intervals = value;
			}
		}

		public int[] Notes {
			set {
				notes = value;
			}
		}

		public Scale BaseScale {
			set {
				baseScale = value;
			}
		}

		public Semitone[] Formula {
			set {
			}
		}

		public AccidentalType ContainsOnly {
			set {
				containsOnly = value;
			}
		}

		public Semitone FormattedWithNote {
			set {
			}
		}

		public string FormulaAsJSON {
			get {
				return JSONService.Serialize<int[]> (FormulaAsInts);
			}
		}

		public string Name {
			get {
				return name;
			}
		}

		public ScaleCharacteristic Characteristics {
			set {
				characteristics = value;
			}
		}

		public bool IsDescending {
			set {
				isDescending = value;
			}
		}

		#endregion
		#region Ctor and more

		public Scale (int note, string name, int[] intervals, AccidentalPosition[] accidentals, ScaleCharacteristic characteristics = ScaleCharacteristic.None)
		{
			this.name = name;
			this.intervals = intervals;
			int intervalsLength = intervals.Length;
			int[] closedIntervals = new int[intervalsLength + 1];
			Array.Copy (intervals, closedIntervals, intervalsLength);
			// The closing step is 12 minus the sum: {2,1,2,2,1,2} sums to 10, so the final step is
			// 2.
			closedIntervals [intervalsLength] = 12 - intervals.Sum ();
			PrepareIntervals (closedIntervals);
			Formula = forumlaFromIntervals (note, closedIntervals);
			this.accidentals = accidentals;
			this.characteristics = characteristics;
		}

		/// <summary>
		/// For each interval, remaining drops by that interval. The first semitone between position
		/// and remaining gives a marking at index i: none when it equals position, Sharp when it is
		/// above. Each index gets at most one marking. If no semitone fits, a marking at i + 1
		/// comes from the first semitone past the new position, Sharp for a positive offset and
		/// Flat otherwise. If the last interval found none, a Flat marking is added at
		/// inters.Length.
		/// </summary>
		void PrepareIntervals (int[] inters)
		{
			int remaining = 12;
			int[] semitones = 0.buildNotes (remaining);

			int position = 0;
			List<AccidentalPosition> accidentalList = new List<AccidentalPosition> (8);

			bool found = false;
			int interval = 0;
			for (int i = 0; i < inters.Length; i++) {
				interval = inters [i];
				remaining -= interval;

				for (int j = 0; j < semitones.Length; j++) {
					int semitone = semitones [j];
					if (semitone >= position && semitone < remaining + 1) {
						semitone -= position;
						if (!accidentalList.Any (existing => existing.position == i)) {
							var item = new AccidentalPosition (i, semitone < 1 ? (AccidentalType?)null : AccidentalType.Sharp);
							accidentalList.Add (item);
						}
						found = true;
						break;
					}
					found = false;
				}
				position += interval;
				if (!found) {
					for (int j = 0; j < semitones.Length; j++) {
						int semitone = semitones [j];
						if (semitone > position) {
							int offset = semitone - interval - j;
							var accidental = new AccidentalPosition (i + 1, offset > 0 ? AccidentalType.Sharp : AccidentalType.Flat);
							accidentalList.Add (accidental);
							break;
						}
					}
				}
			}
			if (!found) {
				var accidental = new AccidentalPosition (inters.Length, AccidentalType.Flat);
				accidentalList.Add (accidental);
			}
			Accidentals = accidentalList.ToArray ();
		}

		/// <summary>
		/// With the Flat style, each marking is built from the one before it and the list is
		/// reversed; otherwise every interval index gets a Sharp marking. Either way the markings
		/// are sorted before they are stored.
		/// </summary>
		public Scale (Semitone note, AccidentalType style, int[] intervals)
		{
			List<AccidentalPosition> positions = new List<AccidentalPosition> ();
			if (style == AccidentalType.Flat) {
				for (int i = 0; i < intervals.Length; i++) {
					AccidentalPosition item;
					if (positions.Count == 0) {
						item = new AccidentalPosition (i, AccidentalType.Flat);
					} else {
						item = positions [positions.Count - 1];
						item.position++;
					}
					positions.Add (item);
				}
				positions.Reverse ();
			} else {
				int index = 0;
				while (index < intervals.Length) {
					positions.Add (new AccidentalPosition (index, AccidentalType.Sharp));
					index++;
				}
			}
			int[] closedIntervals = new int[intervals.Length + 1];
			Array.Copy (intervals, closedIntervals, intervals.Length);
			closedIntervals [intervals.Length] = 12 - intervals.Sum ();
			Semitone[] formula = new Semitone[closedIntervals.Length];
			// Each value is stored before the step is added modulo 12, so starting at 9 with steps
			// {2,1,2,2,1,2,2} gives 9, 11, 0, 2, 4, 5, 7.
			int semitone = (int)note;
			int step = 0;
			while (step < formula.Length) {
				formula [step] = (Semitone)semitone;
				semitone = (semitone + closedIntervals [step]) % 12;
				step++;
			}
			Formula = formula;
			// Copied so that later changes to the caller's array do not reach this scale.
			int[] intervalsCopy = new int[intervals.Length];
			Array.Copy (intervals, intervalsCopy, intervals.Length);
			Intervals = intervalsCopy;
			AccidentalPosition[] sorted = new AccidentalPosition[positions.Count];

			positions.CopyTo (sorted, 0);
			Array.Sort (sorted);
			Accidentals = sorted;
			characteristics = ScaleCharacteristic.None;
		}

		public void setContainsOnly (AccidentalType type)
		{
			containsOnly = type;
		}

		/// <summary>
		/// Gets the full name.
		/// </summary>
		/// <value>The full name.</value>
		public string FullName {
			get {
				return name;
			}
		}

		public void setName (string name)
		{
			this.name = name;
		}

		public void Update (Scale scale)
		{
			// A scale named exactly MAJOR or MINOR keeps its name under an ordinal, case-sensitive
			// comparison; any other scale takes only the given scale's name and nothing else.
			if (name.Equals ("MAJOR") || name.Equals ("MINOR"))
				return;
			name = scale.name;
		}

		#endregion
	}
}
