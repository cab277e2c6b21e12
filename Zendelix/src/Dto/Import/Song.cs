/*
 * Top level of an imported song: tempo, time signature as numerator and denumerator, name, key
 * tone with its Semitone and optional key type, and its sections.
 */
using System.Collections.Generic;
using Zendelix.Sequencer;

namespace Zendelix.Dto.Import
{
    public sealed class Song
    {
        public string Type { set; get; }
        public int Tempo { set; get; }
        public int Numerator { set; get; }
        public int Denumerator { set; get; }
        public string Name { set; get; }
        public int KeyTone { set; get; }
        public Services.Semitone KeySemitone { set; get; }
        public int? KeyTypeId { set; get; }

        public List<Section> Sections { set; get; }
    }
}
