/*
 * Defines a fixed set of named chord groups as shared static instances, each built with a name and
 * a count stored as shiftLastNotes. Only Sevenths has a non-zero count, 3. Both fields can be set
 * through properties but have no getter.
 */
namespace PianoCompanion.Engine.Services {
	public sealed class ChordGroup	{
		public static readonly ChordGroup Principal = new ChordGroup ("PRINCIPAL", 0);

		public static readonly ChordGroup RelativeMinor = new ChordGroup ("RELATIVE_MINOR", 0);

		public static readonly ChordGroup CommonChords = new ChordGroup ("COMMON_CHORDS", 0);

		public static readonly ChordGroup Triads = new ChordGroup ("TRIADS", 0);

		public static readonly ChordGroup Sevenths = new ChordGroup ("UPPER_CASE_SEVENTHS", 3);

		public static readonly ChordGroup Ninths = new ChordGroup ("UPPER_CASE_NINTHS", 0);

		public static readonly ChordGroup Elevenths = new ChordGroup ("ELEVENTHS", 0);

		public static readonly ChordGroup Thirteenths = new ChordGroup ("THIRTEENTHS", 0);

		public static readonly ChordGroup SecondaryDominant = new ChordGroup ("SECONDARY_DOMINANT", 0);

		public static readonly ChordGroup SecondaryLeadingTone = new ChordGroup ("SECONDARY_LEADING_TONE", 0);

		public static readonly ChordGroup Other = new ChordGroup ("OTHER", 0);

		/// <summary>
		/// Custom is the very same object as Other, not a copy, so assigning either one gives a
		/// reference-equal group.
		/// </summary>
		public static readonly ChordGroup Custom = Other;

		string name;

		int shiftLastNotes;

		public ChordGroup (string name, int shiftLastNote)
		{
			Name = name;
			ShiftLastNotes = shiftLastNote;
		}

		public string Name {
			set {
				name = value;
			}
		}

		public int ShiftLastNotes {
			set {
				shiftLastNotes = value;
			}
		}
	}
}
