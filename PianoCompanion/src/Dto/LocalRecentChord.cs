/*
 * Reuses every chord column, so recent chords get a table of their own.
 */
using SQLite;

namespace PianoCompanion.Dto
{
    public sealed class LocalRecentChord : LocalChord { }
}
