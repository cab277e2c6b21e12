namespace PianoCompanion.Engine.Services {
	/// <summary>How a scale is practised: tempo, octave, measures, the whole note's length, volumes and the player's switches.</summary>
	public sealed class ScalePracticeSettings
	{
		public int Tempo { get; set; } = 120;
		public int Instruments { get; set; }
		public int OctaveInc { get; set; } = 5;
		public int MeasureCount { get; set; } = 1;
		public int WholeNoteMultiplyer { get; set; } = 1;
		public int VolumeSynthesizer { get; set; } = 100;
		public int VolumeMetronome { get; set; } = 50;
		public int VolumeWholeNote { get; set; } = 80;
		public int VolumeOneFromEcho { get; set; } = 40;
		public int VolumeOther { get; set; } = 50;
		public bool IsEchoOn { get; set; }
		public bool IsGlissandoOn { get; set; }
		public bool IsLegatoOn { get; set; }
	}

	public sealed partial class Scale
	{
		/// <summary>The scale's practice settings.</summary>
		public ScalePracticeSettings Info { get; set; } = new ScalePracticeSettings ();
	}
}
