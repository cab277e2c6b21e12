/*
 * Key-value record for the small lists the chord service keeps (custom and recent chords).
 */
using System;
using SQLite;

namespace PianoCompanion.Dto
{
    public sealed class LocalKeyValue : LocalItem
    {
        [Unique, MaxLength(100)]
        public string Key { get; set; }

        [MaxLength(Int32.MaxValue)]
        public string Value { get; set; }
    }
}
