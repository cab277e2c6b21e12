/*
 * Describes a chord by a name, a button label, an interval formula, per-position degree and
 * accidental markings, and a group. Each constructor fills a different mix of these. Some take a
 * formula and build degrees from accidentals through createDegrees, and others take degrees and
 * build the formula through getRelativeNotes. Most then call computeShortName. The mutators follow
 * one order: store the new value, reset shortName through afterHyphenName when it still equals the
 * full name, then call computeShortName.
 */
using System.Linq;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services {
	public sealed partial class Chord
	{
		int id;
		string shortName;
		string name;

		ChordGroup group;
		int[] formula;

		Zendelix.Services.AccidentalPosition[] degrees;
		string buttonName;
		/// <summary>
		/// Starts as an empty array so the accidental loops below need no null check, and the long
		/// constructors keep it when they are given null.
		/// </summary>
		Zendelix.Services.AccidentalPosition[] accidentals = new Zendelix.Services.AccidentalPosition[0];

		int? rootAdjustment;
		bool isMajor;

		int maxInversions;

		object tag;

		RelativeChord relativeChord;
		int note;

		bool hasStaticDegrees;
		public int Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		public int MaxInversions {
			set {
				maxInversions = value;
			}
		}

		public object Tag {
			set {
				tag = value;
			}
		}

		public RelativeChord RelativeChord {
			set {
				relativeChord = value;
			}
		}

		/// <summary>
		/// Name reads and writes shortName, not the name field, so the serialized JSON and
		/// ChordService's comparisons on Name both use the short name.
		/// </summary>
		[System.Runtime.Serialization.DataMember (Order = 1)]
		public string Name {
			get {
				return shortName;
			}
			set {
				shortName = value;
			}
		}

		public string ButtonName {
			get {
				return buttonName;
			}
		}

		internal ChordGroup Group {
			set {
				group = value;
			}
		}

		public int[] Formula {
			get {
				return formula;
			}
		}

		public Zendelix.Services.Semitone Note {
			set {
				note = (int)value;
			}
		}

		#region Inversion transforms

		public int TransformedWithInversion {
			set {
				formula.inversionTransform (value);
			}
		}

		public bool HasStaticDegrees {
			set {
				hasStaticDegrees = value;
			}
		}

		#endregion
		#region Chord alteration and character

		/// <summary>
		/// A marking whose position is already in accidentals is replaced in its own slot;
		/// otherwise the array is copied into a list, extended and turned back into a new array.
		/// Example: with entries at positions 2 and 4, adding position 4 replaces the second entry,
		/// and adding position 5 leaves three entries.
		/// </summary>
		public void AddAccidentalIfNeeded (Zendelix.Services.AccidentalPosition accidentalPosition)
		{
			int position = accidentalPosition.position;
			Zendelix.Services.AccidentalType? accidental = accidentalPosition.accidental;

			for (int i = 0; i < accidentals.Length; i++) {
				Zendelix.Services.AccidentalPosition current = accidentals [i];
				if (current.position == position) {
					accidentals [i] = new Zendelix.Services.AccidentalPosition (position, accidental);
					return;
				}
			}

			List<Zendelix.Services.AccidentalPosition> list = new List<Zendelix.Services.AccidentalPosition>(accidentals);
			list.Add(new Zendelix.Services.AccidentalPosition(position, accidental));
			accidentals = list.ToArray();
		}

		/// <summary>
		/// The array never shrinks: every entry at the position keeps its slot with a null
		/// accidental, so a later add for that position replaces it in place.
		/// </summary>
		public void RemoveAccidentalIfNeeded (int position)
		{
			for (int i = 0; i < accidentals.Length; i++) {
				Zendelix.Services.AccidentalPosition current = accidentals [i];
				if (current.position == position)
					accidentals [i] = new Zendelix.Services.AccidentalPosition (position, null);
			}
		}

		#endregion

		/// <summary>
		/// Degrees get an array as long as the formula, left at default values; shortName is
		/// emptied before computeShortName runs.
		/// </summary>
		public Chord (string name, string buttonName, int[] formula, ChordGroup group)
		{
			this.name = name;
			this.formula = formula;
			this.degrees = new Zendelix.Services.AccidentalPosition[formula.Length];
			this.group = group;
			this.buttonName = buttonName;
			isMajor = is13Chord ();
			shortName = "";

			computeShortName ();
		}

		/// <summary>
		/// Here the formula comes from the degrees. computeShortName runs only for an empty degree
		/// array; otherwise shortName keeps the afterHyphenName result.
		/// </summary>
		public Chord (string name, string buttonName, Zendelix.Services.AccidentalPosition[] degrees, ChordGroup group)
		{
			this.name = name;
			this.degrees = degrees;
			this.group = group;
			this.buttonName = buttonName;
			shortName = afterHyphenName (name);
			formula = getRelativeNotes (degrees);
			isMajor = is13Chord ();
			if (degrees.Length == 0)
				computeShortName ();
		}

		/// <summary>
		/// isMajor is not assigned by this constructor and keeps its default of false.
		/// </summary>
		public Chord (string name, string note, string buttonName, int[] formula, Zendelix.Services.AccidentalPosition[] accidentals, ChordGroup group)
		{
			this.name = name;
			this.formula = formula;
			this.degrees = formula.createDegrees (accidentals);
			this.group = group;
			this.buttonName = buttonName;
			this.accidentals = accidentals;
			shortName = afterHyphenName (name);
			computeShortName (note);
		}

		public Chord (string name, string note, string buttonName, 
			Zendelix.Services.AccidentalPosition[] degrees, ChordGroup group) {
			this.name = name;
			this.degrees = degrees;
			this.group = group;
			this.buttonName = buttonName;
			formula = getRelativeNotes (degrees);
			shortName = afterHyphenName (name);
			if (degrees.Length == 0)
				computeShortName (note);
		}

		/// <summary>
		/// A null accidentals argument keeps the empty array and leaves degrees unassigned. The
		/// RelativeMinor group passes true as the extra argument to createDegrees.
		/// </summary>
		public Chord(string name, string note, int[] formula, Zendelix.Services.AccidentalPosition[] accidentals, int? rootAdjustment, bool isMajor, ChordGroup group) {
			this.name = name;
			this.group = group;
			this.formula = formula;
			this.accidentals = accidentals ?? this.accidentals;
			this.rootAdjustment = rootAdjustment;
			this.isMajor = isMajor;
			if (accidentals != null)
				this.degrees = formula.createDegrees (accidentals, group == ChordGroup.RelativeMinor);

			if (shortName == name)
				shortName = afterHyphenName(name);
			computeShortName (note);
		}

		/// <param name="name">Name.</param>
		/// <param name="note">Note.</param>
		/// <param name="buttonName">Button name.</param>
		/// <param name="formula">Formula.</param>
		/// <param name="accidentals">Accidentals.</param>
		/// <param name="rootAdjustment">Root adjustment.</param>
		/// <param name="isMajor">If set to <c>true</c> is major.</param>
		/// <param name="group">Group.</param>
		/// <param name="degrees">Degrees.</param>
		public Chord (string name, string note, string buttonName, 
			int[] formula, 
			Zendelix.Services.AccidentalPosition[] accidentals, 
			int? rootAdjustment, 
			bool isMajor, 
			ChordGroup group,
			Zendelix.Services.AccidentalPosition[] degrees = null) {
			// Degrees that are passed in take priority; only when none are passed and accidentals
			// exist are degrees built from the formula. computeShortName runs only when buttonName
			// is null or empty.
			this.name = name;
			this.group = group;
			this.formula = formula;
			this.rootAdjustment = rootAdjustment;
			this.isMajor = isMajor;
			this.buttonName = buttonName;
			this.accidentals = accidentals ?? this.accidentals;
			this.degrees = degrees;
			if (degrees == null && accidentals != null)
				this.degrees = formula.createDegrees (accidentals);

			shortName = afterHyphenName(name);
			if (string.IsNullOrEmpty (buttonName))
				computeShortName (note);
		}

		public void setName(string name)
		{
			this.name = name;
			shortName = afterHyphenName(name);
			computeShortName ();
		}
		
		/// <summary>
		/// Gets the full name.
		/// </summary>
		/// <value>The full name.</value>
		public string FullName {
			get {
				// Joins the result of getNote and the short name returned by Name with one space.
				return getNote () + " " + Name;
			}
		}

		/// <summary>
		/// Updates the chord names.
		/// </summary>
		/// <param name="formula">Formula.</param>
		public void setFormula (int[] formula)
		{
			this.formula = formula;
			shortName = afterHyphenName (name);
			isMajor = is13Chord ();
			computeShortName ();
			// The button name falls back to the new short name only when it is null, not when it
			// is empty.
			if (buttonName == null)
				buttonName = shortName;
		}
		
		public bool IsCommon {
			get {
				// A formula of four entries or fewer counts, e.g. {0,4,7,10};
				// ChordService.AddChord uses the same test to choose CommonChords.
				return formula.Length <= 4;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is major.
		/// </summary>
		/// <value><c>true</c> if this instance is major; otherwise, <c>false</c>.</value>
		public bool IsMajor {
			get {
				// Computed from the formula on every read, apart from the isMajor field. It needs
				// at least three entries or the indexing throws. {0,4,7} is major and {0,3,7} is
				// minor.
				return formula [1] == 4 && formula [0] == 0 && formula [2] == 7;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is minor.
		/// </summary>
		/// <value><c>true</c> if this instance is minor; otherwise, <c>false</c>.</value>
		public bool IsMinor {
			get {
				return formula [1] == 3 && formula [0] == 0 && formula [2] == 7;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is diminished.
		/// </summary>
		/// <value><c>true</c> if this instance is diminished; otherwise, <c>false</c>.</value>
		public bool IsDiminished {
			get {
				// Any third entry below 7 over a minor third counts, e.g. {0,3,6}; IsAugmented
				// mirrors this above 7, e.g. {0,4,8}.
				return formula [1] == 3 && formula [0] == 0 && formula [2] < 7;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is augmented.
		/// </summary>
		/// <value><c>true</c> if this instance is augmented; otherwise, <c>false</c>.</value>
		public bool IsAugmented {
			get {
				return formula [1] == 4 && formula [0] == 0 && formula [2] > 7;
			}
		}
		
		/// <summary>
		/// Sets the short name.
		/// </summary>
		/// <param name="shortName">Short name.</param>
		public void setShortName (string shortName)
		{
			this.shortName = shortName;
		}
		
		/// <summary>
		/// Gets the formula as JS.
		/// </summary>
		/// <value>The formula as JS.</value>
		public string FormulaAsJSON {
			get {
				return JSONService.Serialize<int[]> (formula);
			}
		}

		public void setGroup (ChordGroup group)
		{
			this.group = group;
		}
		
		public void setButtonName (string buttonName)
		{
			this.buttonName = buttonName;
		}
		
		public void setNewAccidentalPosition (int position, int type)
		{
			// Degrees are rebuilt from the formula with this position and type; the accidentals
			// field keeps its old value.
			this.degrees = formula.createDegrees (position, type);
			if (shortName == name)
				shortName = afterHyphenName (name);
			computeShortName ();
		}
		
		public void shiftAccidental (int offset)
		{
			this.degrees = degrees.shift (offset);
			if (shortName == name)
				shortName = afterHyphenName (name);
			computeShortName ();
		}
		
		public void setAccidentals (Zendelix.Services.AccidentalPosition[] accidentals)
		{
			// This also stores the accidentals. The formula stays unchanged, and only the degrees
			// are rebuilt from it.
			this.accidentals = accidentals;
			degrees = formula.createDegrees (accidentals);
			if (shortName == name)
				shortName = afterHyphenName (name);
			computeShortName ();
		}
		
		/// <param name="isMajor">If set to <c>true</c> is major.</param>
		public void setIsMajor (bool isMajor)
		{
			this.isMajor = isMajor;
			if (shortName == name)
				shortName = afterHyphenName (name);
			computeShortName ();
		}

		public void setTransformedWithScale (Zendelix.Services.Semitone scale)
		{
			formula.inversionTransformScale (scale);
		}
		
		public void setDegrees (Zendelix.Services.AccidentalPosition[] degrees)
		{
			// Works in the opposite direction to setAccidentals: the formula is rebuilt from the
			// new degrees before the name is recomputed. ChordService.GenerateDegrees calls this,
			// including with null.
			this.degrees = degrees;
			if (shortName == name)
				shortName = afterHyphenName (name);
			formula = getRelativeNotes (degrees);
			computeShortName ();
		}
	}
}
