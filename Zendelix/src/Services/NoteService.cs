/*
 * Keeps one process-wide note-naming scheme. Setting Notation switches the static active tables
 * (names, plain names, flats and sharps) and a custom-sharp-flat flag, which every caller then
 * reads. Most notations point all four tables at one array. German and Hindi give flats and sharps
 * their own arrays, and Japanese builds its three 12-entry arrays from sharp and flat symbols.
 * Setting the current value again returns at once.
 */
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
	public sealed class NoteService
	{
		public static Notation Notation {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				// The notation field starts as default(Notation). Setting that value before any
				// other returns here and leaves the active tables unassigned.
				if (value == NoteService.notation)
					return;
				// The new value is stored before the switch. A value with no matching case
				// therefore becomes current, while the tables stay as the previous notation left
				// them.
				notation = value;
                switch (value)
                {
					case Notation.English:
						// All four tables share one array here, so plain, flat and sharp spellings
						// are the same names.
						notationNotes = NoteService.ENGLIH_NOTATION_NOTES;
						notationPlainNotes = NoteService.ENGLIH_NOTATION_NOTES;
						notationFlats = NoteService.ENGLIH_NOTATION_NOTES;
						notationSharps = NoteService.ENGLIH_NOTATION_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.Numbers:
						notationNotes = NoteService.NUMBERS_NOTATION_NOTES;
						notationPlainNotes = NoteService.NUMBERS_NOTATION_NOTES;
						notationFlats = NoteService.NUMBERS_NOTATION_NOTES;
						notationSharps = NoteService.NUMBERS_NOTATION_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.ChineseNumbers:
						notationNotes = NoteService.CHINESE_NUMBERS_NOTES;
						notationPlainNotes = NoteService.CHINESE_NUMBERS_NOTES;
						notationFlats = NoteService.CHINESE_NUMBERS_NOTES;
						notationSharps = NoteService.CHINESE_NUMBERS_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.Korean:
						notationNotes = NoteService.KOREAN_NOTATION_NOTES;
						notationPlainNotes = NoteService.KOREAN_NOTATION_NOTES;
						notationFlats = NoteService.KOREAN_NOTATION_NOTES;
						notationSharps = NoteService.KOREAN_NOTATION_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.Italian:
						notationNotes = NoteService.ITALIAN_NOTATION_NOTES;
						notationPlainNotes = NoteService.ITALIAN_NOTATION_NOTES;
						notationFlats = NoteService.ITALIAN_NOTATION_NOTES;
						notationSharps = NoteService.ITALIAN_NOTATION_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.German:
						NoteService.notationNotes = NoteService.GERMAN_NOTATION_NOTES;
						NoteService.notationPlainNotes = NoteService.GERMAN_NOTATION_NOTES;
						NoteService.notationFlats = NoteService.GERMAN_NOTATION_FLATS;
						NoteService.notationSharps = NoteService.GERMAN_NOTATION_SHARPS;
						// German keeps separate flat and sharp tables and sets the
						// custom-sharp-flat flag.
						NoteService.notationHasCustomSharpFlat = true;
						break;
					case Notation.French:
						NoteService.notationNotes = NoteService.FRENCH_NOTATION_NOTES;
						NoteService.notationPlainNotes = NoteService.FRENCH_NOTATION_NOTES;
						NoteService.notationFlats = NoteService.FRENCH_NOTATION_NOTES;
						NoteService.notationSharps = NoteService.FRENCH_NOTATION_NOTES;
						NoteService.notationHasCustomSharpFlat = true;
						break;
					case Notation.Russian:
						notationNotes = NoteService.RUSSIAN_NOTATION_NOTES;
						notationPlainNotes = NoteService.RUSSIAN_NOTATION_NOTES;
						notationFlats = NoteService.RUSSIAN_NOTATION_NOTES;
						notationSharps = NoteService.RUSSIAN_NOTATION_NOTES;
						notationHasCustomSharpFlat = false;
						break;
					case Notation.Hindi:
						notationNotes = NoteService.INDIAN_HINDUSTANI_NOTES;
						notationPlainNotes = NoteService.INDIAN_HINDUSTANI_NOTES;
						notationFlats = NoteService.INDIAN_HINDUSTANI_FLATS_SHARPS;
						notationSharps = NoteService.INDIAN_HINDUSTANI_FLATS_SHARPS;
						notationHasCustomSharpFlat = true;
						break;
					case Notation.Japanese:
                        // Fresh 12-entry arrays, one per semitone of the octave, are made each
                        // time Japanese is chosen, so the arrays of an earlier setting are not
                        // overwritten.
                        notationNotes = new string[12];
                        notationPlainNotes = NoteService.JAPANESE_NOTATION_NOTES;
                        notationFlats = new string[12];
                        notationSharps = new string[12];
                        NoteService.FillStandardNotation(notationNotes, JAPANESE_NOTATION_SHARP, JAPANESE_NOTATION_FLAT, false);
                        // Only the flats are filled with inverse true; notes and sharps get the
                        // same false fill. This case leaves notationHasCustomSharpFlat at the
                        // value the previous notation set.
                        NoteService.FillStandardNotation(notationFlats, JAPANESE_NOTATION_SHARP, JAPANESE_NOTATION_FLAT, true);
                        NoteService.FillStandardNotation(notationSharps, JAPANESE_NOTATION_SHARP, JAPANESE_NOTATION_FLAT, false);
						break;
					default:
						break;
				}
			}
		}

        [MethodImpl (MethodImplOptions.NoInlining)]
		private static void FillStandardNotation (string[] array, string SHARP, string FLAT, bool inverse)
        {
        }

		static readonly string[] ENGLIH_NOTATION_NOTES;
		static readonly string[] NUMBERS_NOTATION_NOTES;
		static readonly string[] CHINESE_NUMBERS_NOTES;
		static readonly string[] KOREAN_NOTATION_NOTES;
		static readonly string[] ITALIAN_NOTATION_NOTES;
		static readonly string[] FRENCH_NOTATION_NOTES;
		static readonly string[] RUSSIAN_NOTATION_NOTES;
		static readonly string[] INDIAN_HINDUSTANI_NOTES;
		static readonly string[] INDIAN_HINDUSTANI_FLATS_SHARPS;
		static readonly string[] GERMAN_NOTATION_NOTES;
		static readonly string[] GERMAN_NOTATION_FLATS;
		static readonly string[] GERMAN_NOTATION_SHARPS;
		static readonly string[] JAPANESE_NOTATION_NOTES;
		static readonly string JAPANESE_NOTATION_SHARP;
		static readonly string JAPANESE_NOTATION_FLAT;

		/// <summary>
		/// These are public and writable, so any caller can change the symbols for all readers.
		/// </summary>
		public static string SHARP;
		public static string FLAT;
		public static string DOUBLEFLAT;
		public static string DOUBLESHARP;

		static Notation notation;

		/// <summary>
		/// The active tables are static, so one setting changes note names for the whole app.
		/// </summary>
		static string[] notationNotes;
		static string[] notationPlainNotes;
		static string[] notationFlats;
		static string[] notationSharps;
		static bool notationHasCustomSharpFlat;

		static int[] staffNotes;

		public static int[] majorCircleOfFifths;
		public static int[] minorCircleOfFifths;

		static string[] intervalNames;
	}
}
