/*
 * Holds note-name tables for several notations, each listing the twelve pitch classes from C so
 * that the index equals the semitone. setNotation picks which table the static fields serve. All
 * of this state is static, so the choice applies everywhere until the next call. The German
 * notation also sets separate flat and sharp spellings, and the Japanese table is built from a
 * copy. The accidental signs, the staff semitones and the circle-of-fifths orders are kept in
 * fields for other code to read.
 */
using System.Collections.Generic;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public sealed class NoteService {
		#region Notation Arrays

		static readonly string[] ENGLIH_NOTATION_NOTES = new string[] { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };

		static readonly string[] NUMBERS_NOTATION_NOTES = new string[] { "1", "#1", "2", "#2", "3", "4", "#4", "5", "#5", "6", "#6", "7" };

		static readonly string[] CHINESE_NUMBERS_NOTES = new string[] { "一", "#一", "二", "#二", "三", "四", "#四", "五", "#五", "六", "#六", "七" };

		static readonly string[] KOREAN_NOTATION_NOTES = new string[] { "다", "다#", "라", "라#", "마", "파", "파#", "사", "사#", "나", "나#", "나시" };

		static readonly string[] ITALIAN_NOTATION_NOTES = new string[] { "do", "do#", "re", "re#", "mi", "fa", "fa#", "sol", "sol#", "la", "la#", "ti" };

		static readonly string[] FRENCH_NOTATION_NOTES = new string[] { "ut", "ut#", "re", "re#", "mi", "fa", "fa#", "sol", "sol#", "la", "la#", "si" };

		static readonly string[] RUSSIAN_NOTATION_NOTES = new string[] { "до", "до#", "ре", "ре#", "ми", "фа", "фа#", "соль", "соль#", "ля", "ля#", "си" };

		static readonly string[] INDIAN_HINDUSTANI_SEMITONES = new string[] { "Sa", "re", "Re", "ga", "Ga", "ma", "Ma", "Pa", "dha", "Dha", "ni", "Ni" };

		/// <summary>
		/// German spelling: index 10 is "B" (B flat) and index 11 is "H" (B natural).
		/// </summary>
		static readonly string[] GERMAN_NOTATION_NOTES = new string[] { "C", "Cis", "D", "Es", "E", "F", "Fis", "G", "Gis", "A", "B", "H" };

		static readonly string[] GERMAN_NOTATION_FLATS = new string[] { "C", "Des", "D", "Es", "E", "F", "Ges", "G", "As", "A", "B", "H" };

		static readonly string[] GERMAN_NOTATION_SHARPS = new string[] { "C", "Cis", "D", "Dis", "E", "F", "Fis", "G", "Gis", "A", "Ais", "H" };

		static readonly string[] JAPANESE_NOTATION_NOTES = new string[] { "ハ", "ハ#", "ニ", "ニ#", "ホ", "ヘ", "ヘ#", "ト", "ト#", "イ", "イ#", "ロ" };

		static readonly string JAPANESE_NOTATION_SHARP = "#";

		static readonly string JAPANESE_NOTATION_FLAT = "b";

		#endregion

		public int FirstSharps;

		public int FirstFlats;

		/// <summary>
		/// These are the Unicode flat and sharp signs. They are not readonly, and DOUBLEFLAT and
		/// DOUBLESHARP are built from them once, when the type initialises, so later assignments to
		/// FLAT or SHARP do not change the doubles.
		/// </summary>
		public static string FLAT = "\u266D";

		public static string DOUBLEFLAT = FLAT + FLAT;

		public static string SHARP = "\u266F";

		public static string DOUBLESHARP = SHARP + SHARP;

		static bool isAcademicNotation;
		
		internal static bool IsAcademicNotation {
			set {
				isAcademicNotation = value;
			}
		}

		static Notation notation;

		static string[] notationNotes;

		static string[] notationPlainNotes;

		static string[] notationFlats;

		static string[] notationSharps;

		static int sarPosition;

		internal static int SarPosition {
			set {
				sarPosition = value;
			}
		}

		/// <summary>
		/// Semitones above C of the seven natural notes, C through B.
		/// </summary>
		static int[] staffNotes = new int[] { 0, 2, 4, 5, 7, 9, 11 };

		public static int[] majorCircleOfFifths = new int[] { 2, 3, 1, 4, 0, 5, 6, 7 };

		public static int[] minorCircleOfFifths = new int[] { 4, 5, 3, 6, 2, 7, 8, 9 };

		/// <summary>
		/// Both lists start empty; the 7 is only their initial capacity.
		/// </summary>
		static List<AccidentalType> sharps = new List<AccidentalType> (7);

		static List<AccidentalType> flats = new List<AccidentalType> (7);

		public static void setNotation (Notation newNotation)
		{
			notation = newNotation;
			// default shares the English branch, so any unlisted notation gets English names.
			switch (newNotation) {
			case Notation.English:
			default:
				notationNotes = ENGLIH_NOTATION_NOTES;
				break;
			case Notation.Numbers:
				notationNotes = NUMBERS_NOTATION_NOTES;
				break;
			case Notation.Chinese:
				notationNotes = CHINESE_NUMBERS_NOTES;
				break;
			case Notation.Korean:
				notationNotes = KOREAN_NOTATION_NOTES;
				break;
			case Notation.Italian:
				notationNotes = ITALIAN_NOTATION_NOTES;
				break;
			case Notation.French:
				notationNotes = FRENCH_NOTATION_NOTES;
				break;
			case Notation.Russian:
				notationNotes = RUSSIAN_NOTATION_NOTES;
				break;
			case Notation.Hindi:
				notationNotes = INDIAN_HINDUSTANI_SEMITONES;
				break;
			case Notation.Japanese:
				// The clone lets FillStandardNotation write into a copy while the static table
				// keeps its values; the result is letter names with "#".
				notationNotes = (string[])JAPANESE_NOTATION_NOTES.Clone ();
				FillStandardNotation (notationNotes, JAPANESE_NOTATION_SHARP, JAPANESE_NOTATION_FLAT, true);
				break;
			// Only this branch assigns notationFlats and notationSharps; no other branch clears
			// them.
			case Notation.German:
				notationNotes = GERMAN_NOTATION_NOTES;
				notationFlats = GERMAN_NOTATION_FLATS;
				notationSharps = GERMAN_NOTATION_SHARPS;
				break;
			}
			// This refers to the same array as notationNotes, not a copy.
			notationPlainNotes = notationNotes;
		}

		#region NotationNotesCollections

		/// <summary>
		/// Writes the natural letters C-B and the sharp forms with the given suffix. With isEnding
		/// true, "B" goes to index 11. With false, it goes to index 10 in place of the A sharp and
		/// index 11 is left unchanged.
		/// </summary>
		static void FillStandardNotation (string[] array, string sharp, string flat, bool isEnding)
		{
			array [0] = "C";
			array [1] = "C" + sharp;
			array [2] = "D";
			array [3] = "D" + sharp;
			array [4] = "E";
			array [5] = "F";
			array [6] = "F" + sharp;
			array [7] = "G";
			array [8] = "G" + sharp;
			array [9] = "A";
			array [10] = "A" + sharp;
			array [isEnding ? 11 : 10] = "B";
		}

		#endregion

		public NoteService ()
		{
		}
	}
}
