namespace PianoCompanion.Screens.ChordProgression
{
	/// <summary>A chord progression as a list item shows it: its id and name.</summary>
	public partial class ChordProgression
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
