/*
 * Small chord helpers: the custom flag mapped onto the Other group, a copy moved to a new root, a
 * short name taken from the text after the last hyphen and prefixed with a note, the semitones of
 * a list of degrees, and the root's note name.
 */
using System;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public sealed partial class Chord
	{
		static readonly string[] noteNames = { "C", "C#", "D", "Eb", "E", "F", "F#", "G", "Ab", "A", "Bb", "B" };

		/// <summary>A chord of the user's own (group Other); stored after its Key, which resets the group.</summary>
		[System.Runtime.Serialization.DataMember (Order = 2)]
		public bool IsCustom {
			get {
				return group == ChordGroup.Other;
			}
			// Only true changes the group; setting false leaves it as it was.
			set {
				if (value)
					group = ChordGroup.Other;
			}
		}

		public Chord Transformed (int baseNote, ChordService.Alts alts)
		{
			var chord = (Chord)MemberwiseClone ();
			// The double modulo keeps negative roots in 0-11: -1 gives ((-1 % 12) + 12) % 12 = 11.
			chord.note = ((baseNote % 12) + 12) % 12;
			return chord;
		}

		static string afterHyphenName (string name)
		{
			if (name == null)
				return "";
			int hyphen = name.LastIndexOf ('-');
			return (hyphen < 0 ? name : name.Substring (hyphen + 1)).Trim ();
		}

		void computeShortName ()
		{
			if (string.IsNullOrEmpty (shortName))
				shortName = afterHyphenName (name);
		}

		void computeShortName (string note)
		{
			computeShortName ();
			// The ordinal prefix check stops repeated calls from adding the note twice.
			if (!string.IsNullOrEmpty (note) && !shortName.StartsWith (note, StringComparison.Ordinal))
				shortName = note + shortName;
		}

		/// <summary>Semitones above the root of each degree (staff position plus accidental).</summary>
		static int[] getRelativeNotes (AccidentalPosition[] degrees)
		{
			return (degrees ?? new AccidentalPosition[0]).Select (ChordExtensions.SemitonesOf).ToArray ();
		}

		bool is13Chord ()
		{
			return formula != null && formula.Length >= 6;
		}

		string getNote ()
		{
			return noteNames [note];
		}
	}
}
