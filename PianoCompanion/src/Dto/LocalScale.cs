/*
 * Stored scale record with a name, length, interval text, creation time and a deletion flag, on
 * the shared auto-increment key.
 */
using System;
using SQLite;

namespace PianoCompanion.Dto
{
    public sealed class LocalScale : LocalItem
    {
        [MaxLength(250)]
        public string Name { get; set; }

        public int Length { private get; set; }

        [MaxLength(250)]
        public string Intervals { get; set; }

        public bool IsDeleted { get; set; }

        public int Root { get; set; }

        public int Octave { get; set; }

        public DateTime CreatedAt { get; set; }
    }
}
