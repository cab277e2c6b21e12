using UIKit;

namespace PianoCompanion.Engine.Services
{
	// What the list cells (TrakItemCell, ChordLookupCell) show of a chord, a scale and a library.
	public sealed partial class Chord
	{
		public bool Reverse { get; set; }
		public UIImage Image { get; set; }
		public ChordProvider Provider => new ChordProvider ();
	}

	/// <summary>The names a chord goes by in the lists.</summary>
	public sealed class ChordProvider
	{
		public string GetDisplayName (Chord chord) => chord.ChordGroupIntervalsString;
		public string GetReverseName (Chord chord) => chord.NotesString;
		public string GetChordProviderName (Chord chord) => chord.ChordGroupName;
	}

	public sealed partial class Scale
	{
		public PianoCompanion.TrakItemCell.ChordLookupCellMarkMode LookupMarkMode { get; set; }
		public string CustomName => IsCustom ? Name : null;
		public bool IsReversable { get; set; }
		public object Clone () => MemberwiseClone ();
		public string GetScaleName () => FullName;
		public string FillChordsDescription () => string.Join (", ", Triads);
	}

	public sealed partial class Library
	{
		public int LibraryType { get; set; }
	}
}
