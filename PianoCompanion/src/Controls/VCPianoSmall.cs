namespace PianoCompanion.Controls
{
    /// <summary>A keyboard with small keys.</summary>
    public class VCPianoSmall : VCPiano
    {
        public VCPianoSmall() : base(0, 0, null, mode: PianoMode.Small)
        {
        }
    }
}
