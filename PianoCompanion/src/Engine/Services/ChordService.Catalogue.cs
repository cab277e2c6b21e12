/*
 * Builds chords from a fixed table of chord types, each written as degrees such as "1 ♭3 5".
 * Semitones turns each degree into an interval, and Build places the type on a root. GetChords
 * walks the table for one root and filter mode and adds the stored custom chords whose type passes
 * the same filter. FindChords and FindChordsByNotes run GetChords over all twelve roots and filter
 * the results. HasOrCanBuy and Unlock share a per-instance set of unlocked names held only in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Services {
	/// <summary>The built-in chord catalogue: each chord type by its degrees (public music theory), built on any root.</summary>
	public sealed partial class ChordService
	{
		/// <summary>
		/// One table row: the filter flag it answers to, its group, the suffix put after the root
		/// name, a long name and its degrees separated by single spaces.
		/// </summary>
		internal sealed class ChordType
		{
			public ChordsFilterMode Mode;
			public ChordGroup Group;
			public string Suffix, Name, Degrees;
		}

		/// <summary>
		/// A row's position is the type index that Build stores on the chord and that GetChords
		/// uses to look up custom chords, so reordering or inserting rows changes which type an
		/// existing index means.
		/// </summary>
		internal static readonly ChordType[] Catalogue = {
			new ChordType { Mode = ChordsFilterMode.Major, Group = ChordGroup.Triads, Suffix = "", Name = "major", Degrees = "1 3 5" },
			new ChordType { Mode = ChordsFilterMode.Minor, Group = ChordGroup.Triads, Suffix = "m", Name = "minor", Degrees = "1 ♭3 5" },
			new ChordType { Mode = ChordsFilterMode.Diminished, Group = ChordGroup.Triads, Suffix = "dim", Name = "diminished", Degrees = "1 ♭3 ♭5" },
			new ChordType { Mode = ChordsFilterMode.Augmented, Group = ChordGroup.Triads, Suffix = "aug", Name = "augmented", Degrees = "1 3 ♯5" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "7", Name = "dominant seventh", Degrees = "1 3 5 ♭7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "maj7", Name = "major seventh", Degrees = "1 3 5 7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "m7", Name = "minor seventh", Degrees = "1 ♭3 5 ♭7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "m(maj7)", Name = "minor major seventh", Degrees = "1 ♭3 5 7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "m7♭5", Name = "half-diminished seventh", Degrees = "1 ♭3 ♭5 ♭7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "dim7", Name = "diminished seventh", Degrees = "1 ♭3 ♭5 ♭♭7" },
			new ChordType { Mode = ChordsFilterMode.Sevenths, Group = ChordGroup.Sevenths, Suffix = "aug7", Name = "augmented seventh", Degrees = "1 3 ♯5 ♭7" },
			new ChordType { Mode = ChordsFilterMode.Ninenths, Group = ChordGroup.Ninths, Suffix = "9", Name = "dominant ninth", Degrees = "1 3 5 ♭7 9" },
			new ChordType { Mode = ChordsFilterMode.Ninenths, Group = ChordGroup.Ninths, Suffix = "maj9", Name = "major ninth", Degrees = "1 3 5 7 9" },
			new ChordType { Mode = ChordsFilterMode.Ninenths, Group = ChordGroup.Ninths, Suffix = "m9", Name = "minor ninth", Degrees = "1 ♭3 5 ♭7 9" },
			new ChordType { Mode = ChordsFilterMode.Elevenths, Group = ChordGroup.Elevenths, Suffix = "11", Name = "dominant eleventh", Degrees = "1 3 5 ♭7 9 11" },
			new ChordType { Mode = ChordsFilterMode.Elevenths, Group = ChordGroup.Elevenths, Suffix = "m11", Name = "minor eleventh", Degrees = "1 ♭3 5 ♭7 9 11" },
			new ChordType { Mode = ChordsFilterMode.Thirteenths, Group = ChordGroup.Thirteenths, Suffix = "13", Name = "dominant thirteenth", Degrees = "1 3 5 ♭7 9 13" },
			new ChordType { Mode = ChordsFilterMode.Thirteenths, Group = ChordGroup.Thirteenths, Suffix = "maj13", Name = "major thirteenth", Degrees = "1 3 5 7 9 13" },
			new ChordType { Mode = ChordsFilterMode.Thirteenths, Group = ChordGroup.Thirteenths, Suffix = "m13", Name = "minor thirteenth", Degrees = "1 ♭3 5 ♭7 9 13" },
		};

		/// <summary>Semitones above the root of a degree written as in "♭3" or "♭♭7".</summary>
		internal static int Semitones (string degree)
		{
			// Only leading accidentals are trimmed. int.Parse throws on any other text, such as
			// the empty degree that a double space would produce.
			int d = int.Parse (degree.TrimStart ('♭', '♯'));
			// Worked values: "13" gives d=13, table[12 % 7 = 5] = 9, plus 12 × (12 / 7 = 1) = 21;
			// "9" gives 2 + 12 = 14.
			int semis = new[] { 0, 2, 4, 5, 7, 9, 11 } [(d - 1) % 7] + 12 * ((d - 1) / 7);
			// Each sharp adds a semitone and each flat takes one away, so "♭♭7" gives 11 − 2 = 9.
			return semis + degree.Count (c => c == '♯') - degree.Count (c => c == '♭');
		}

		internal static Chord Build (int root, int type)
		{
			var entry = Catalogue [type];
			// Transformed copies the chord and sets its root to 0-11.
			var chord = new Chord (entry.Name, entry.Suffix, entry.Degrees.Split (' ').Select (Semitones).ToArray (), entry.Group).Transformed (root, default (Alts));
			chord.TypeIndex = type;
			// A row with an empty suffix, such as major, gives just the root's name.
			chord.setShortName (Chord.RootName (root) + entry.Suffix);
			return chord;
		}

		/// <summary>The chords on a root whose type the filter mode takes in, the custom ones after the catalogue's.</summary>
		public List<Chord> GetChords (int root, ChordsFilterMode mode)
		{
			// Mode is a flags value, so a row passes when it shares any bit with the filter.
			// Catalogue chords are built again on every call. Custom chords need TypeIndex >= 0
			// because that value indexes Catalogue.
			return Enumerable.Range (0, Catalogue.Length).Where (i => (Catalogue [i].Mode & mode) != 0).Select (i => Build (root, i))
				.Concat (allChords.Where (c => c.IsCustom && c.Root == root && c.TypeIndex >= 0 && (Catalogue [c.TypeIndex].Mode & mode) != 0)).ToList ();
		}

		/// <summary>Chords on every root whose name contains the text.</summary>
		public List<Chord> FindChords (string text)
		{
			// A null text becomes "", which IndexOf finds at 0 in every name, so null or empty
			// text returns every chord on every root.
			return Enumerable.Range (0, 12).SelectMany (r => GetChords (r, ChordsFilterMode.All))
				.Where (c => c.Name.IndexOf (text ?? "", StringComparison.OrdinalIgnoreCase) >= 0 || c.ChordGroupIntervalsString.IndexOf (text ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList ();
		}

		/// <summary>Catalogue chords of the filter mode that hold every given pitch class (strict: those and no other);
		/// chords on the first pitch class come first, then on each semitone above it.</summary>
		public List<Chord> FindChordsByNotes (IEnumerable<int> pitchClasses, bool strict, ChordsFilterMode mode = ChordsFilterMode.All)
		{
			// Pitch classes are wrapped into 0-11 (-1 → 11, 14 → 2) and deduplicated, so strict
			// mode compares counts of distinct classes.
			var pcs = pitchClasses.Select (p => (p % 12 + 12) % 12).Distinct ().ToList ();
			// Fewer than two distinct pitch classes give an empty list.
			if (pcs.Count < 2)
				return new List<Chord> ();
			// Roots run from the first pitch class upward. For {4, 7, 0}, C major {0, 4, 7}
			// matches in strict mode, but C7 matches only when strict is false, because it has a
			// fourth distinct note.
			return Enumerable.Range (0, 12).SelectMany (r => GetChords ((pcs [0] + r) % 12, mode))
				.Where (c => pcs.All (c.Notes.Contains) && (!strict || c.Notes.Distinct ().Count () == pcs.Count)).ToList ();
		}

		/// <summary>
		/// Keyed by chord name, so unlocking one chord unlocks every chord with the same name.
		/// </summary>
		readonly HashSet<string> unlocked = new HashSet<string> ();

		/// <summary>Triads and sevenths are free; the extended chords need the Chords Pro product, or an unlock for a watched video.</summary>
		public bool HasOrCanBuy (Chord chord)
		{
			// The settings lookup runs only when the chord is not common.
			return chord.IsCommon || Zendelix.Services.Container.Instance.Get<Settings> ().HasChordsPro || unlocked.Contains (chord.Name);
		}

		public void Unlock (Chord chord)
		{
			unlocked.Add (chord.Name);
		}
	}
}
