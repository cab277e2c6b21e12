namespace PianoCompanion.Controls
{
    /// <summary>A keyboard with large keys.</summary>
    public class VCPianoLarge : VCPiano
    {
        public VCPianoLarge() : base(0, 0, null, mode: PianoMode.Large)
        {
        }
    }
}
