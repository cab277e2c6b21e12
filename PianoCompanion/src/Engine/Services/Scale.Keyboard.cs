using System;
using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Services {
	/// <summary>What the keyboard and staff controls read from a scale: its root, steps and interval names.</summary>
	public sealed partial class Scale
	{
		static readonly string[] intervalNames = { "1", "b2", "2", "b3", "3", "4", "#4", "5", "b6", "6", "b7", "7" };

		/// <summary>Display name of each interval label; [1] writes the tritone as a diminished fifth.</summary>
		public static readonly Dictionary<string, string>[] INTERVALS_NAMES = {
			intervalNames.ToDictionary (n => n, n => n),
			intervalNames.ToDictionary (n => n, n => n == "#4" ? "b5" : n)
		};

		int root;

		/// <summary>A scale with a name only (no steps yet), e.g. for a free selection of notes.</summary>
		public Scale (string name)
		{
			this.name = name;
			intervals = new int[0];
		}

		/// <summary>The scale placed on its root.</summary>
		public Placement Semitone {
			get {
				return new Placement (this);
			}
		}

		/// <summary>Semitones from the root to each note of the scale (0 first).</summary>
		int[] offsets ()
		{
			var result = new List<int> { 0 };
			foreach (int step in intervals ?? new int[0])
				result.Add (result [result.Count - 1] + step);
			return result.Where (o => o < 12).ToArray ();
		}

		/// <summary>Interval label ("1", "b3", "5"...) of the note at this position.</summary>
		public string GetInterval (int position)
		{
			var all = offsets ();
			return intervalNames [all [position % all.Length] % 12];
		}

		/// <summary>The notes as note numbers (octave o starts at 12 * o) from the root in octave start up to the root above octave end.</summary>
		public int[] GetScaleFormula (int? start, int? end)
		{
			int from = start ?? 0, to = Math.Max (from, end ?? from);
			var result = new List<int> ();
			for (int octave = from; octave <= to; octave++)
				result.AddRange (offsets ().Select (o => 12 * octave + root + o));
			result.Add (12 * (to + 1) + root);
			return result.ToArray ();
		}

		public sealed class Placement
		{
			readonly Scale scale;

			internal Placement (Scale scale)
			{
				this.scale = scale;
			}

			/// <summary>Pitch class (0-11) of the root.</summary>
			public int Root {
				get {
					return scale.root;
				}
			}

			public bool IsDescending {
				get {
					return scale.isDescending;
				}
			}

			public Placement Formula {
				get {
					return this;
				}
			}

			/// <summary>Pitch classes of the scale from the given root, falling when descending.</summary>
			public int[] Encode (int root, bool descending)
			{
				var notes = scale.offsets ().Select (o => (root + o) % 12);
				return (descending ? notes.Reverse () : notes).ToArray ();
			}
		}
	}
}
