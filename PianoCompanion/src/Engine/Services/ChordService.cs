/*
 * Keeps the chord list and the recent chords, backed by local storage under "customChords" and
 * "recentChords", each stored as an array of JSON strings. The constructor builds four scales,
 * then loads the stored custom chords into allChords and the stored recents into a ten-item queue.
 * Adding, updating and removing custom chords change the in-memory lists and rewrite the stored
 * arrays. Stored entries are found by searching each JSON string for the "Name":"…" pair, which
 * holds a chord's short name.
 */
using System;
using Zendelix.Services;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services {
	public sealed partial class ChordService
	{
		/// <summary>
		/// Capped at ten items by InitRecentChords; adding past the cap drops the oldest.
		/// </summary>
		LruRecentItems<Chord> _recentChords;

		List<Chord> chords;

		List<Scale> scales;

		List<Chord> allChords;

		Zendelix.Services.ILocalization localization;

		ILocalStorage localStorage;

		private List<Chord> Chords {
			set {
				chords = value;
			}
		}

		public IEnumerable<Chord> RecentChords {
			get {
				return _recentChords;
			}
		}

		public ChordService (Zendelix.Services.ILocalization localization, ILocalStorage localStorage)
		{
			this.localization = localization;
			this.localStorage = localStorage;
			scales = new List<Scale> ();
			InitScales ();

			allChords = new List<Chord> ();
			InitChords ();
		}

		/// <summary>
		/// Init the scales
		/// </summary>
		void InitScales ()
		{
			// Each scale gets six steps, and the Scale constructor closes the octave with 12 minus
			// their sum: major {2,2,1,2,2,2} sums to 11 and closes with 1, natural minor sums to
			// 10 and closes with 2.
			Scale major = new Scale (Semitone.C, AccidentalType.Sharp, new int[] { 2, 2, 1, 2, 2, 2 });
			major.setName ("RELATIVE_MAJOR");
			scales.Add (major);

			Scale minor = new Scale (Semitone.A, AccidentalType.Sharp, new int[] { 2, 1, 2, 2, 1, 2 });
			minor.setName ("MINOR");
			scales.Add (minor);

			Scale harmonic = new Scale (Semitone.A, AccidentalType.Sharp, new int[] { 2, 1, 2, 2, 1, 3 });
			harmonic.setName ("HARMONIC_MINOR");
			scales.Add (harmonic);

			Scale melodic = new Scale (Semitone.A, AccidentalType.Sharp, new int[] { 2, 1, 2, 2, 2, 2 });
			melodic.setName ("MELODIC_MINOR_ASCENDING");
			scales.Add (melodic);
		}

		/// <summary>
		/// The chord always joins allChords. Its JSON is appended after the stored entries; arrays
		/// longer than ten go through FilterCustomChords and are saved as one string with setItem,
		/// shorter ones with SetObject.
		/// </summary>
		public void AddCustomChord (Chord chord)
		{
			chord.setGroup (ChordGroup.Other);
			string[] stored;
			if (localStorage.HasKey ("customChords")) {
				stored = localStorage.getStringArray ("customChords");
				allChords.Add (chord);
				// Copy loop: i starts at newLength - 1, and the post-decrement test copies from
				// newLength - 2 down to 0. Example: three stored strings give newLength 4, copy
				// indices 2, 1 and 0, and put the new chord at 3.
				int newLength = stored.Length + 1, i = newLength - 1;
				var extended = new string[newLength];
				for (; i-- > 0;)
					extended [i] = stored [i];
				extended [newLength - 1] = JSONService.Serialize (chord);
				stored = extended;
			} else {
				stored = new string[] { JSONService.Serialize (chord) };
				allChords.Add (chord);
			}
			if (stored.Length > 10) {
				string filteredArray = FilterCustomChords (stored);
				localStorage.setItem ("customChords", filteredArray);
			} else
				localStorage.SetObject ("customChords", stored);
		}

		public void AddRecentChord (Chord chord)
		{
			// A chord opened again moves to the newest place.
			var others = _recentChords.Where (i => i.Name != chord.Name).ToList ();
			// The queue is cleared and refilled to drop entries with the same name. AddItem then
			// evicts the oldest beyond ten, so ten recents plus a new name loses the oldest.
			_recentChords.Clear ();
			others.ForEach (_recentChords.AddItem);
			_recentChords.AddItem (chord);
			// The whole queue is stored again, oldest first, replacing the previous array.
			localStorage.SetObject ("recentChords", _recentChords.Select (i => JSONService.Serialize (i)).ToArray ());
		}

		/// <summary>Puts the chord in the place of the custom chord of the given name (its name before a rename), in the list and the recent chords.</summary>
		public void UpdateCustomChord (Chord chord, string name)
		{
			chord.setGroup (ChordGroup.Other);
			string[] stored;
			string[] updated;
			int index;
			if (localStorage.HasKey ("customChords")) {
				stored = localStorage.getStringArray ("customChords");
				updated = new string[stored.Length];
				index = stored.Length;
				while (index-- > 0) {
					// Every stored string holding the old name's pair is replaced, so several
					// matches all become the new chord; the length and order are kept.
					if (stored [index].Contains ("\"Name\":\"" + name + "\""))
						updated [index] = JSONService.Serialize (chord);
					else
						updated [index] = stored [index];
				}
				localStorage.SetObject ("customChords", updated);
			}
			// Only entries whose IsCustom is true and whose Name equals the old name are swapped.
			allChords = allChords.Select (c => c.IsCustom && c.Name == name ? chord : c).ToList ();
			ReplaceRecent (name, chord);
			if (localStorage.HasKey ("recentChords")) {
				stored = localStorage.getStringArray ("recentChords");
				updated = new string[stored.Length];
				index = stored.Length;
				while (index-- > 0) {
					if (stored [index].Contains ("\"Name\":\"" + name + "\""))
						updated [index] = JSONService.Serialize (chord);
					else
						updated [index] = stored [index];
				}
				localStorage.SetObject ("recentChords", updated);
			}
		}

		public void RemoveCustomChord (Chord chord)
		{
			allChords.RemoveAll (c => c.IsCustom && c.Name == chord.Name);
			ReplaceRecent (chord.Name, null);
			// Recent chords are pruned first, then custom chords, with the same pattern: scan for
			// the name pair, and only if it is found write back a copy one entry shorter that
			// holds the other entries in their order.
			if (localStorage.HasKey ("recentChords")) {
				string[] stored = localStorage.getStringArray ("recentChords");
				bool found = false;
				int i = stored.Length;
				while (i-- > 0) {
					if (stored [i].Contains ("\"Name\":\"" + chord.Name + "\""))
						found = true;
				}
				if (found == true) {
					string[] recentChords = new string[stored.Length - 1];
					int count = 0;
					for (int j = 0; j < stored.Length; j++) {
						if (!stored [j].Contains ("\"Name\":\"" + chord.Name + "\""))
							recentChords[count++] = stored [j];
					}
					localStorage.SetObject ("recentChords", recentChords);
				}
			}
			if (localStorage.HasKey ("customChords")) {
				string[] stored = localStorage.getStringArray ("customChords");
				bool found = false;
				for (int k = stored.Length; k-- > 0;) {
					if (stored [k].Contains ("\"Name\":\"" + chord.Name + "\""))
						found = true;
				}
				if (found == true) {
					string[] customChords = new string[stored.Length - 1];
					int count = 0;
					for (int l = 0; l < stored.Length; l++) {
						if (!stored [l].Contains ("\"Name\":\"" + chord.Name + "\""))
							customChords[count++] = stored [l];
					}
					localStorage.SetObject ("customChords", customChords);
				}
			}
		}

		/// <summary>
		/// Custom chords are deserialized into allChords in stored order before the recents are
		/// loaded.
		/// </summary>
		void InitChords ()
		{
			string[] stored;
			if (localStorage.HasKey ("customChords")) {
				stored = localStorage.getStringArray ("customChords");
				int i = 0;
				for (int count = stored.Length; i < count; i++) {
					Chord chord = JSONService.Deserialize<Chord> (stored [i]);
					allChords.Add (chord);
				}
			}
			InitRecentChords ();
		}

		void InitRecentChords ()
		{
			if (_recentChords == null) {
				_recentChords = new LruRecentItems<Chord> (10);
				if (localStorage.HasKey ("recentChords")) {
					string[] stored = localStorage.getStringArray ("recentChords");
					for (int i = 0; i < stored.Length; i++) {
						Chord chord = JSONService.Deserialize<Chord> (stored [i]);
						_recentChords.AddItem (chord);
					}
				}
			}
		}

		static Regex _numberCleanRegex = new Regex ("(\\d)+");

		/// <summary>
		/// Formulas of at most one entry get the fixed major degrees. Two or three entries pick
		/// degrees from three flags read off the formula, and a missing third entry counts as 11.
		/// Longer formulas get null degrees and no static flag. Example: {3,7,10} gives flags true,
		/// false, true.
		/// </summary>
		void GenerateDegrees (Chord chord)
		{
			if (chord.Formula.Length <= 1) {
				chord.setDegrees (TriadModeFactory.Major);
				chord.HasStaticDegrees = true;
				return;
			} else if (chord.Formula.Length <= 3) {
				int deg3 = chord.Formula [0], deg5 = chord.Formula [1], deg7 = chord.Formula.Length > 2 ? chord.Formula [2] : 11;
				var degrees = TriadModeFactory.Combine (deg3 < 4, deg5 == 8, deg7 < 11);
				chord.setDegrees (degrees);
				chord.HasStaticDegrees = true;
				return;
			}
			chord.setDegrees (null);
		}

		void AddChord (List<Chord> chords, int baseNote, Chord chord)
		{
			AddChord (chords, baseNote, default (Alts), chord);
		}

		/// <summary>
		/// The original chord goes into allChords, while the list that was passed in receives the
		/// result of Transformed. That result is grouped as CommonChords when the original formula
		/// has at most four entries, and as Other otherwise.
		/// </summary>
		void AddChord (List<Chord> chords, int baseNote, Alts alts, Chord chord)
		{
			allChords.Add (chord);
			Chord transformed = chord.Transformed (baseNote, alts);
			transformed.setGroup (ChordGroup.Other);
			if (chord.Formula.Length <= 4)
				transformed.setGroup (ChordGroup.CommonChords);
			chords.Add (transformed);
		}

		/// <summary>
		/// Each lookup returns the first chord in allChords with that exact ButtonName, or null
		/// when there is none; the comparison is case-sensitive.
		/// </summary>
		public Chord Major {
			get {
				return allChords.FirstOrDefault (c => c.ButtonName == "Major");
			}
		}

		public Chord Major7 {
			get {
				return allChords.FirstOrDefault (c => c.ButtonName == "7Maj");
			}
		}

		public Chord Minor {
			get {
				return allChords.FirstOrDefault (c => c.ButtonName == "Min");
			}
		}

		public Chord Minor7 {
			get {
				return allChords.FirstOrDefault (c => c.ButtonName == "7min");
			}
		}

		public Chord Dimished {
			get {
				return allChords.FirstOrDefault (c => c.ButtonName == "Dim");
			}
		}

		#region Inversion transforms

		/// <summary>
		/// Only non-minor calls run the accidentals through inversionTransform. setFormula
		/// recomputes the names before setAccidentals rebuilds the degrees from the formatted
		/// accidentals.
		/// </summary>
		void inversionTransform (Chord chord, List<int> intervals, List<AccidentalPosition> accidentals, int note, bool isMinor = false)
		{
			if (isMinor == false)
				accidentals = accidentals.inversionTransform (note);

			int[] formula = chord.Formula;
			AccidentalPosition[] formattedAccidentals = formatChordAccidentals (chord, note, intervals, accidentals);
			chord.setFormula (formula);
			chord.setAccidentals (formattedAccidentals);
		}

		#endregion

		/// <summary>
		/// Flag bits combine with |, e.g. b5 | sus4 is 9.
		/// </summary>
		[Flags]
		public enum Alts
		{
			b5 = 1,
			s5 = 2,
			sus2 = 4,
			sus4 = 8,
			n7 = 16,
			b9 = 32,
			s9 = 64
		}
	}
}
