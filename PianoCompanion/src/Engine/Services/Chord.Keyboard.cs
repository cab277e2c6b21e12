using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Services {
	/// <summary>What the keyboard and staff controls read from a chord: its pitch classes and note names.</summary>
	public sealed partial class Chord
	{
		int[] notes;

		/// <summary>Pitch class (0-11) of each note name, sharps and flats.</summary>
		public static readonly Dictionary<string, int> NOTE_MAP = new Dictionary<string, int> {
			{ "C", 0 }, { "C#", 1 }, { "Db", 1 }, { "D", 2 }, { "D#", 3 }, { "Eb", 3 }, { "E", 4 }, { "F", 5 },
			{ "F#", 6 }, { "Gb", 6 }, { "G", 7 }, { "G#", 8 }, { "Ab", 8 }, { "A", 9 }, { "A#", 10 }, { "Bb", 10 }, { "B", 11 }
		};

		public static string[] NOTE_NAMES {
			get {
				return noteNames;
			}
		}

		public Chord ()
		{
			formula = new int[0];
			shortName = "";
		}

		/// <summary>Pitch class of the root.</summary>
		public int Root {
			get {
				return note;
			}
		}

		/// <summary>Pitch classes of the chord: the root, then the formula's intervals above it.</summary>
		public int[] Notes {
			get {
				if (notes != null)
					return notes;
				var intervals = formula ?? new int[0];
				return (intervals.Contains (0) ? intervals : new [] { 0 }.Concat (intervals)).Select (i => (note + i) % 12).ToArray ();
			}
			set {
				notes = value;
			}
		}

		/// <summary>The lowest note: the first of Notes.</summary>
		public int BassNote {
			get {
				return Notes.Length > 0 ? Notes [0] : note;
			}
		}

		/// <summary>Known fingerings, one finger number per note; empty while none are known.</summary>
		public List<int[]> Fingerings { get; } = new List<int[]> ();

		/// <summary>The chord's name as a keyboard cell titles it.</summary>
		public string Symbol { get { return Name; } }

		/// <summary>Notes as note numbers rising from <paramref name="bass"/>: each one the next note of its pitch class above the previous.</summary>
		public static int[] GetFormulaUsingOctave (int bass, IEnumerable<int> pitchClasses)
		{
			var result = new List<int> ();
			int last = bass - 1;
			foreach (int pitch in pitchClasses) {
				last += 1 + (((pitch - last - 1) % 12) + 12) % 12;
				result.Add (last);
			}
			return result.ToArray ();
		}

		/// <summary>This chord's notes as MIDI note numbers from its root in the given octave (C4 = 60).</summary>
		public int[] GetFormulaUsingOctave (int octave)
		{
			return GetFormulaUsingOctave (12 * (octave + 1) + Root, Notes);
		}
	}
}
