using System;
using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Services {
	/// <summary>Chords that fit after a chord, from the chords of a key (common-practice harmony).</summary>
	public sealed partial class ChordService
	{
		/// <summary>Degrees (0 = I) that usually follow each degree: I → IV V vi ii iii; ii → V vii°; iii → vi IV;
		/// IV → V I ii vii°; V → I vi; vi → ii IV; vii° → I iii.</summary>
		static readonly int[][] nextDegrees = {
			new[] { 3, 4, 5, 1, 2 }, new[] { 4, 6 }, new[] { 5, 3 }, new[] { 4, 0, 1, 6 }, new[] { 0, 5 }, new[] { 1, 3 }, new[] { 0, 2 }
		};

		/// <summary>The triads on the degrees of a key, as the key's chords (<see cref="GetChordsForScale"/>) named by their type (G♯dim).</summary>
		public static List<Chord> KeyChords (Scale key)
		{
			return Zendelix.Services.Container.Instance.Get<ChordService> ().GetChordsForScale (key).Select (c => Build (c.Root, c.TypeIndex).SpelledOn (c.RootNoteName)).ToList ();
		}

		/// <summary>Sections of suggestions after a chord: first the key's chords that usually follow its degree, then the
		/// key's other chords. A chord whose root is not in the key is followed by the key's tonic and dominant.</summary>
		public static List<ChordSection> Suggest (Chord chord, Scale key)
		{
			var chords = KeyChords (key);
			if (key.PitchClasses.Length != 7)
				return new List<ChordSection> ();
			int degree = chords.FindIndex (c => c.Root == chord.Root);
			var next = (degree < 0 ? new[] { 0, 4 } : nextDegrees [degree]).Select (d => chords [d]).ToList ();
			return new List<ChordSection> {
				new ChordSection (ChordGroup.Principal, next) { Title = "After " + chord.Name },
				new ChordSection (ChordGroup.CommonChords, chords.Except (next).ToList ()) { Title = "In " + key }
			};
		}
	}
}
