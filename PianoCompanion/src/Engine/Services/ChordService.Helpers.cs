using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	public sealed partial class ChordService
	{
		/// <summary>Keeps the ten newest stored chords, as a JSON array.</summary>
		static string FilterCustomChords (string[] stored)
		{
			return JSONService.Serialize (stored.Skip (stored.Length - 10).ToArray ());
		}

		/// <summary>Puts the chord in place of the recent chords of that name (takes them out when null), keeping the order.</summary>
		void ReplaceRecent (string name, Chord chord)
		{
			var kept = _recentChords.Select (c => c.Name == name ? chord : c).Where (c => c != null).ToList ();
			_recentChords.Clear ();
			kept.ForEach (_recentChords.AddItem);
		}

		public Chord CreateMajor (Note note)
		{
			return CreateTriad ("Major", "Major", new[] { 0, 4, 7 }, note);
		}

		public Chord CreateMinor (Note note)
		{
			return CreateTriad ("Minor", "Min", new[] { 0, 3, 7 }, note);
		}

		public Chord CreateDiminished (Note note)
		{
			return CreateTriad ("Diminished", "Dim", new[] { 0, 3, 6 }, note);
		}

		static Chord CreateTriad (string name, string buttonName, int[] formula, Note note)
		{
			var chord = new Chord (name, buttonName, formula, ChordGroup.Triads);
			chord.Note = (Semitone)note.Value;
			return chord;
		}

		static AccidentalPosition[] formatChordAccidentals (Chord chord, int note, List<int> intervals, List<AccidentalPosition> accidentals)
		{
			return accidentals.ToArray ();
		}
	}
}
