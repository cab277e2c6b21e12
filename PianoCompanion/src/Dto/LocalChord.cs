/*
 * Stored chord record holding names, interval text, group, note data, tag, time added and a
 * deletion flag. The string columns are given length limits for SQLite-net.
 */
using System;
using SQLite;

namespace PianoCompanion.Dto
{
    public class LocalChord : LocalItem
    {
        [MaxLength(50)]
        public string ShortName { private get; set; }

        [MaxLength(250)]
        public string Name { get; set; }

        public int Length { get; set; }

        [MaxLength(250)]
        public string Intervals { get; set; }

        public int ChordGroup { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Int32.MaxValue effectively removes the length cap for note data.
        /// </summary>
        [MaxLength(Int32.MaxValue)]
        public string NoteData { get; set; }

        [MaxLength(50)]
        public string Tag { get; set; }

        public DateTime AddTime { get; set; }
    }
}
