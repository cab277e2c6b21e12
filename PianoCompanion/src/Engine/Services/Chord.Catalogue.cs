using System;
using System.Linq;
using System.Runtime.Serialization;

namespace PianoCompanion.Engine.Services {
	/// <summary>What the chord screens show of a catalogue chord: spelled notes, degrees, group; stored by its Key.</summary>
	[DataContract]
	public sealed partial class Chord
	{
		static readonly string[] rootNames = { "C", "D♭", "D", "E♭", "E", "F", "F♯", "G", "A♭", "A", "B♭", "B" };

		internal int TypeIndex { get; set; } = -1;

		ChordService.ChordType Type {
			get { return TypeIndex < 0 ? null : ChordService.Catalogue [TypeIndex]; }
		}

		/// <summary>Root and chord type, as stored for the recent chords.</summary>
		[DataMember (Order = 0)]
		public string Key {
			get { return note + ":" + TypeIndex; }
			set {
				var parts = value.Split (':');
				if (parts.Length != 2 || int.Parse (parts [1]) < 0)
					return;
				var built = ChordService.Build (int.Parse (parts [0]), int.Parse (parts [1]));
				foreach (var fieldInfo in typeof (Chord).GetFields (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
					fieldInfo.SetValue (this, fieldInfo.GetValue (built));
			}
		}

		public static string RootName (int pitchClass)
		{
			return rootNames [((pitchClass % 12) + 12) % 12];
		}

		string rootSpelling;

		/// <summary>The root as this chord writes it: as spelled (C♯), else the usual name of its pitch class (D♭).</summary>
		public string RootNoteName { get { return rootSpelling ?? RootName (note); } }

		/// <summary>This chord with its root written as given (C♯ for D♭); the name and notes follow the spelling.</summary>
		public Chord SpelledOn (string root)
		{
			var chord = (Chord)MemberwiseClone ();
			chord.rootSpelling = root;
			if (shortName.StartsWith (RootNoteName, StringComparison.Ordinal))
				chord.shortName = root + shortName.Substring (RootNoteName.Length);
			return chord;
		}

		public static string GetInversionString (int inversion)
		{
			return inversion == 0 ? "Root position" : inversion + (inversion == 1 ? "st" : inversion == 2 ? "nd" : inversion == 3 ? "rd" : "th") + " inversion";
		}

		public ChordGroup ChordGroup { get { return group; } }

		public string Uuid { get; set; }

		public int? LookupRootNote { get; set; }

		public int Octave { get; set; }

		public bool IsExtended { get { return !IsCommon; } }

		public string DegreesAllString { get { return Type == null ? "" : Type.Degrees; } }

		public string IntervalsString { get { return string.Join (" ", formula ?? new int[0]); } }

		public string ChordGroupName { get { return IsCustom ? "Other" : Type == null ? "" : Type.Mode.ToString ().Replace ("Ninenths", "Ninths"); } }

		public string ChordGroupIntervalsString { get { return Type == null ? Name : Name + " (" + RootNoteName + " " + Type.Name + ")"; } }

		/// <summary>The notes spelled by degree: the letter counted from the root's, with the accidental that reaches the pitch.</summary>
		public string NotesString {
			get {
				if (Type == null)
					return string.Join (" ", Notes.Select (RootName));
				string root = RootNoteName;
				int letter = "CDEFGAB".IndexOf (root [0]);
				return string.Join (" ", Type.Degrees.Split (' ').Select (d => {
					int l = (letter + int.Parse (d.TrimStart ('♭', '♯')) - 1) % 7;
					int diff = ((note + ChordService.Semitones (d) - new[] { 0, 2, 4, 5, 7, 9, 11 } [l]) % 12 + 18) % 12 - 6;
					return "CDEFGAB" [l] + (diff == -2 ? "𝄫" : diff == -1 ? "♭" : diff == 1 ? "♯" : diff == 2 ? "𝄪" : "");
				}));
			}
		}

		/// <summary>Sounds the chord once through the app's player, from its root in its octave (4 when unset: C4 = 60).</summary>
		public void PlayChordOnce ()
		{
			Zendelix.Services.Container.Resolve<Player> ().PlayChordForFormula (GetFormulaUsingOctave (Octave == 0 ? 4 : Octave));
		}
	}
}
