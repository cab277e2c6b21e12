/*
 * Carries one imported chord: a root and an optional slash root, each with its Semitone, an
 * optional inversion, an interval formula, accidental placements, and its duration, start and bar.
 */
using Zendelix.Services;

namespace Zendelix.Dto.Import
{
    public sealed class Chord
    {
        public int Root { set; get; }
        public Services.Semitone RootSemitone { set; get; }
        public int? SlashRoot { set; get; }
        public Services.Semitone SlashSemitone { set; get; }
        public int? Inversion { set; get; }
        public int[] Formula { set; get; }
        public AccidentalPosition[] Accidentals { set; get; }
        public int Duration { set; get; }
        public int Start { set; get; }
        public int Bar { set; get; }
    }
}
