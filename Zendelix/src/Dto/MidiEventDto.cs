namespace Zendelix.Dto
{
    public sealed class MidiEventDto
    {
        /// <summary>
        /// Semitone
        /// </summary>
        public int Note { set; get; }
        /// <summary>
        /// time event occured in PPQN
        /// </summary>
        public int Time { set; get; }
        public int? Velocity { set; get; }
        public int Code { set; get; }
    }
}
