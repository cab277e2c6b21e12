/*
 * Groups an imported run of chords under one SectionType.
 */
using System.Collections.Generic;
using Zendelix.Sequencer;

namespace Zendelix.Dto.Import
{
    public sealed class Section
    {
        public List<Chord> Chords { set; get; }
        public SectionType Type { set; get; }
    }
}
