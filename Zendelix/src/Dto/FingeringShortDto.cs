using System;
using System.Linq;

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
        public string Name { set; get; }

        /// <summary>The right hand's finger numbers, each with the position in the scale of the note it plays (0 = the root).</summary>
        public (int Finger, int Note)[] Fingers
        {
            get { return (RightHand ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select((f, i) => (int.Parse(f), i)).ToArray(); }
        }
    }
}
