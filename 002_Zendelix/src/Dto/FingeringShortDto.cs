namespace Zendelix.Dto
{
    /// <summary>
    /// Scale for display
    /// </summary>
    public sealed class FingeringShortDto
    {
        public string  Id { set; get; }
        public int Semitone { set; get; }
        public string LeftHand { set; get; }
        public string RightHand { set; get; }
        public int InstrumentId { set; get; }
        public string Identity { set; get; }
    }
}
