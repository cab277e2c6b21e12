using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	/// <summary>A scale placed on a root: its spelled notes, the triads on its degrees, its likeness to another scale.</summary>
	public sealed partial class Scale
	{
		static readonly int[] naturals = { 0, 2, 4, 5, 7, 9, 11 };

		Semitone rootName;

		/// <summary>This scale (same id, name and steps) placed on the given root.</summary>
		public Scale At (Semitone root)
		{
			var scale = new Scale (0, name, OpenIntervals, accidentals, characteristics) { Id = id, IsCustom = IsCustom, Type = TypeOf (), OctaveInc = OctaveInc };
			scale.root = (int)root;
			scale.rootName = root;
			return scale;
		}

		/// <summary>
		/// This scale on the spelling of the root's pitch class that gives each letter once (B♭ major, not A♯ major);
		/// between two such, the one of fewer accidentals, else the root as given.
		/// </summary>
		public Scale AtSpelled (Semitone root)
		{
			return new[] { root, Zendelix.Services.Semitone.NotesWithSharps [(int)root], Zendelix.Services.Semitone.NotesWithFlats [(int)root] }.Select (At)
				.OrderByDescending (o => o.NoteNames.Select (n => n [0]).Distinct ().Count ()).ThenBy (o => string.Concat (o.NoteNames).Replace ("𝄫", "♭♭").Replace ("𝄪", "♯♯").Count (c => c == '♯' || c == '♭')).First ();
		}

		public Semitone Root {
			get {
				return rootName ?? (Semitone)root;
			}
		}

		/// <summary>Pitch classes (0-11) of the notes from the root up.</summary>
		public int[] PitchClasses {
			get {
				return offsets ().Select (o => (root + o) % 12).ToArray ();
			}
		}

		/// <summary>
		/// Note names: a seven-note scale takes each letter once from the root's letter; others take the letter of each
		/// interval's degree (♭7 on C is B♭, ♯4 is F♯). A seven-note scale's note two steps off its letter takes 𝄪 or 𝄫;
		/// a note these can't reach follows the root's accidental.
		/// </summary>
		public string[] NoteNames {
			get {
				var pcs = PitchClasses;
				var flats = Root.Accidental == AccidentalType.Flat || Root.Name == "F" || (pcs.Contains ((root + 3) % 12) && !pcs.Contains ((root + 4) % 12));
				return pcs.Select ((pc, i) => {
					int letter = (Root.Value + (pcs.Length == 7 ? i : GetInterval (i).Last () - '1')) % 7, shift = (pc - naturals [letter] + 18) % 12 - 6;
					if (Math.Abs (shift) <= (pcs.Length == 7 ? 2 : 1))
						return ("CDEFGAB" [letter] + new string (shift > 0 ? '♯' : '♭', Math.Abs (shift))).Replace ("♭♭", "𝄫").Replace ("♯♯", "𝄪");
					return (flats ? Zendelix.Services.Semitone.NotesWithFlats : Zendelix.Services.Semitone.NotesWithSharps) [pc].Name.Replace ("#", "♯").Replace ("b", "♭");
				}).ToArray ();
			}
		}

		static readonly string[] qualities = { "", "m", "°", "+" };
		static readonly int[][] shapes = { new[] { 4, 7 }, new[] { 3, 7 }, new[] { 3, 6 }, new[] { 4, 8 } };

		/// <summary>
		/// The triads on the degrees, named by quality (C, Dm, B°, E♭+): on a seven-note scale the third and fifth above
		/// each degree in the scale; on others the first major, minor, diminished or augmented triad the scale holds there.
		/// </summary>
		public string[] Triads {
			get {
				var pcs = PitchClasses;
				var names = NoteNames;
				return pcs.Select ((pc, i) => {
					int kind = pcs.Length == 7
						? Array.FindIndex (shapes, t => t [0] == (pcs [(i + 2) % 7] - pc + 12) % 12 && t [1] == (pcs [(i + 4) % 7] - pc + 12) % 12)
						: Array.FindIndex (shapes, t => pcs.Contains ((pc + t [0]) % 12) && pcs.Contains ((pc + t [1]) % 12));
					return kind < 0 ? null : names [i] + qualities [kind];
				}).Where (o => o != null).ToArray ();
			}
		}

		/// <summary>Share (0-100) of notes two scales on the same root have in common, out of the larger scale's notes.</summary>
		public int SharedPercent (Scale other)
		{
			var mine = offsets ();
			var theirs = other.offsets ();
			return 100 * mine.Intersect (theirs).Count () / Math.Max (mine.Length, theirs.Length);
		}

		/// <summary>The pitch class of the root: a progression's key.</summary>
		public static explicit operator int (Scale scale)
		{
			return scale.root;
		}

		public override string ToString ()
		{
			return Root.Name + " " + name;
		}
	}
}
