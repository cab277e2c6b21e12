/*
 * Keeps a fixed list of chord progressions, each a mode plus 1-based scale degrees, and turns them
 * into chords for a key. The constructor fills the list once. ModeIn picks the mode's scale from
 * ScaleTable and roots it on the key, and ChordsIn selects one of that scale's chords per degree.
 * Numerals and FillTrack both build on ChordsIn, so a change to degree indexing reaches all three.
 */
using Zendelix.Services;
using System;
using System.Collections.Generic;
using PianoCompanion.Engine.Sequencer;
using System.Linq;

namespace PianoCompanion.Engine.Services
{
	public sealed class ProgressionPattern
	{
        private int[] _chords;

		public int[] Chords
		{
			get { return _chords; }
			set { _chords = value; }
		}

        private ModeType _type;
		public ModeType Type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Degrees are stored as given with no range check; a degree outside 1 to 7 throws later in
		/// ChordsIn or Numerals.
		/// </summary>
		public ProgressionPattern(ModeType type, params int[] chords)
		{
			_type = type;
			_chords = chords;
		}
	}
	public sealed class ProgressionPatterns
	{
		private IList<ProgressionPattern> _patterns;
		public IList<ProgressionPattern> Patterns
		{
			get { return _patterns; }
		}
		private ChordService _chordService;
		private Random _random;
		public ProgressionPatterns(ChordService chordService)
		{
			_chordService = chordService;
			InitPatterns();
		}
		/// <summary>
		/// Patterns are appended grouped by mode, and Patterns exposes them in this order.
		/// </summary>
		private void InitPatterns() 
		{
			_patterns = new List<ProgressionPattern> ();

			var ps = _patterns;

			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 2, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 2, 5, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 2, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 4, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 4, 2));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 3, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 4, 5, 1, 1));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 4, 5, 3, 6));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 2, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 6, 3, 4, 1, 4, 5));

			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 2, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 2, 5, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 5, 2, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 6, 4, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 6, 3, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 4, 5, 3, 6));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 5, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 2, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 2, 5, 1));

			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 5, 6));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 4, 1));

			ps.Add(new ProgressionPattern(ModeType.Lydian, 1, 2, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Lydian, 1, 2, 1, 4));
		}

		/// <summary>The pattern's mode on the key's root as the key writes it (Aeolian in C: C Natural Minor; in the key of D♭ on D♭, not C♯).</summary>
		public Scale ModeIn(ProgressionPattern pattern, Scale key)
		{
			// (int)pattern.Type indexes the mapping, which gives a 1-based position in
			// ScaleTable.Scales: a type value of 0 picks 5, so ElementAt(4). The enum value must
			// stay within 0 to 6.
			return ScaleTable.Scales.ElementAt(new[] { 5, 1, 6, 3, 2, 4, 7 }[(int)pattern.Type] - 1).At(key.AtSpelled(key.Root).Root);
		}

		/// <summary>The pattern's chords in a key: the triad on each of its degrees in the pattern's mode, as the scale's chords (<see cref="ChordService.GetChordsForScale"/>), named by their type (G♯dim).</summary>
		public List<Chord> ChordsIn(ProgressionPattern pattern, Scale key)
		{
			var chords = _chordService.GetChordsForScale(ModeIn(pattern, key));
			// Degree d reads chords[d - 1], so pattern 1, 4, 2, 5 takes elements 0, 3, 1 and 4.
			// Each chord is rebuilt from that root and type index and then respelled on the scale
			// chord's root name.
			return pattern.Chords.Select(d => ChordService.Build(chords[d - 1].Root, chords[d - 1].TypeIndex).SpelledOn(chords[d - 1].RootNoteName)).ToList();
		}

		/// <summary>The pattern's degrees in a key as roman numerals: upper case major, lower case minor (ii–V–I).</summary>
		public string Numerals(ProgressionPattern pattern, Scale key)
		{
			var chords = ChordsIn(pattern, key);
			return string.Join("–", pattern.Chords.Select((d, i) => {
				var numeral = new[] { "I", "II", "III", "IV", "V", "VI", "VII" }[d - 1];
				// The type comes from the chord at the same position i, which keeps numerals
				// aligned with the chords.
				int type = chords[i].TypeIndex;
				// Type 1 gives plain lower case, type 2 adds a degree sign, type 3 keeps upper
				// case with a plus, and any other type gives plain upper case: degree 7 of type 2
				// reads vii°.
				return type == 1 || type == 2 ? numeral.ToLower() + (type == 2 ? "°" : "") : numeral + (type == 3 ? "+" : "");
			}));
		}

		/// <summary>Fills the track with the pattern's chords on the track's key, count times over.</summary>
		public void FillTrack(Track track, ProgressionPattern pattern, int count = 1)
		{
			// The track is cleared before filling, so a count of 0 leaves it empty, and a
			// four-degree pattern with a count of 2 adds eight items.
			track.RemoveAll(true);
			for (int i = 0; i < count; i++)
				foreach (var chord in ChordsIn(pattern, track.Scale))
					track.AddItem(new TrackItem(new TrackItemChord(chord)));
			track.MoveTo(0);
		}
	}
}
