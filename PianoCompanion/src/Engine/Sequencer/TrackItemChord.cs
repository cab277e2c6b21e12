/*
 * Holds one chord placed on a sequencer track. The constructor copies the chord's root, formula,
 * name and button name into its own fields and starts in play mode. Most other members only store
 * values through setters with no getter; Chord, RootNote, BassNote, Formula and FullName read
 * their values back.
 */
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Engine.Sequencer {
	public sealed class TrackItemChord {

		#region Ctor

		int chordId;

		int inversion;
		int rootNote;
		int? bassNote;
		int[] formula;
		string name;
		string buttonName;
		PlayMode playMode;

		int scalePosition;

		string relativeChord;

		public TrackItemChord (Chord chord)
		{
			Chord = chord;
			RootNote = chord.Root;
			// The array reference is shared with the chord, whose Formula getter returns its own
			// field, so any change to the array's contents is seen by both objects.
			Formula = chord.Formula;
			PlayMode = PlayMode.Play;
			Name = chord.Name;
			ButtonName = chord.ButtonName;
		}

		#endregion

		/// <summary>The chord this item sounds.</summary>
		public Chord Chord { get; private set; }

		public int ChordId {
			set {
				chordId = value;
			}
		}

		public int Inversion {
			set {
				inversion = value;
			}
		}

		public int RootNote {
			get {
				return rootNote;
			}
			set {
				rootNote = value;
			}
		}

		/// <summary>
		/// Writes the same field that RootNote reads, storing the semitone's numeric value.
		/// </summary>
		public Zendelix.Services.Semitone Semitone {
			set {
				rootNote = (int)value;
			}
		}

		public int? BassNote {
			get {
				return bassNote;
			}
		}

		public Zendelix.Services.Semitone BassSemitone {
			set {
				bassNote = (int)value;
			}
		}

		public int[] Formula {
			get {
				return formula;
			}
			set {
				formula = value;
			}
		}

		public string Name {
			set {
				name = value;
			}
		}

		public string ButtonName {
			set {
				buttonName = value;
			}
		}

		public PlayMode PlayMode {
			set {
				playMode = value;
			}
		}

		public int ScalePosition {
			set {
				scalePosition = value;
			}
		}

		public string RelativeChord {
			set {
				relativeChord = value;
			}
		}

		public string FullName {
			get {
				return name;
			}
		}
	}
}
