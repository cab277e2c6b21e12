/*
 * Maps chords and scales to and from their database rows and keeps string arrays under keys in a
 * key-value table. A save updates the row that already has the object's Id; otherwise it inserts a
 * new row and copies the new Id back to the object. Deleting only sets IsDeleted, which the list
 * readers filter out. Intervals are stored as JSON text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Dto;

namespace PianoCompanion.Engine.Services
{
    public sealed partial class LocalStorage
    {
        public int SaveScale(Scale scale)
        {
            var item = ToLocal(scale);
            // An Id of 0 or less means the object was never saved. A positive Id with no row is
            // inserted as a new row rather than updated.
            if (scale.Id > 0 && _conn.Find<LocalScale>(scale.Id) != null)
                return _conn.Update(item);
            _conn.Insert(item);
            // Insert fills item.Id, and copying it back makes the next save an update. An insert
            // returns 1; an update returns Update's count.
            scale.Id = item.Id.Value;
            return 1;
        }

        public int SaveChord(Chord chord)
        {
            var item = ToLocal(chord);
            if (chord.Id > 0 && _conn.Find<LocalChord>(chord.Id) != null)
                return _conn.Update(item);
            _conn.Insert(item);
            chord.Id = item.Id.Value;
            return 1;
        }

        public IEnumerable<Chord> GetChords(bool includeCustom = true)
        {
            // The first ToList runs the IsDeleted filter in the query. The custom filter and the
            // conversion then run in memory.
            return _conn.Table<LocalChord>().Where(c => !c.IsDeleted).ToList()
                .Where(c => includeCustom || c.ChordGroup != CustomGroup).Select(FromLocal).ToList();
        }

        public IEnumerable<Scale> GetScales(bool includeCustom = true, bool includeRemoved = false)
        {
            // Reads every row and drops deleted ones in memory unless includeRemoved is true.
            return _conn.Table<LocalScale>().ToList().Where(s => includeRemoved || !s.IsDeleted).Select(FromLocal).ToList();
        }

        public int AddScales(IEnumerable<Scale> scales)
        {
            return _conn.InsertAll(scales.Select(ToLocal));
        }

        public Scale GetScale(int id)
        {
            var item = _conn.Find<LocalScale>(id);
            return item == null ? null : FromLocal(item);
        }

        public int AddChords(List<Chord> chords)
        {
            return _conn.InsertAll(chords.Select(ToLocal));
        }

        public Chord GetChord(int id)
        {
            var item = _conn.Find<LocalChord>(id);
            return item == null ? null : FromLocal(item);
        }

        public int MarkChordDeleted(int id)
        {
            // Soft delete: the row stays. GetChord, which uses Find, still returns it.
            return _conn.Execute("UPDATE LocalChord SET IsDeleted = 1 WHERE Id = ?", id);
        }

        public int MarkScaleDeleted(int id)
        {
            return _conn.Execute("UPDATE LocalScale SET IsDeleted = 1 WHERE Id = ?", id);
        }

        public bool HasKey(string key)
        {
            return _conn.Table<LocalKeyValue>().Where(v => v.Key == key).Count() > 0;
        }

        public string[] getStringArray(string key)
        {
            var item = _conn.Table<LocalKeyValue>().Where(v => v.Key == key).FirstOrDefault();
            // Returns null when the key is absent, which is distinct from a stored empty array.
            return item == null ? null : JSONService.Deserialize<string[]>(item.Value);
        }

        public void SetObject(string key, string[] value)
        {
            setItem(key, JSONService.Serialize(value));
        }

        public void setItem(string key, string value)
        {
            // The sub-select reuses the key's existing Id so the replace keeps one row per key.
            // For a new key it yields NULL. The key is bound twice: once for the lookup and once
            // for the column.
            _conn.Execute("INSERT OR REPLACE INTO LocalKeyValue (Id, Key, Value) VALUES ((SELECT Id FROM LocalKeyValue WHERE Key = ?), ?, ?)", key, key, value);
        }

        /// <summary>
        /// The ChordGroup column value for custom chords. FromLocal reads any other value as
        /// CommonChords.
        /// </summary>
        const int CustomGroup = 1;

        static LocalScale ToLocal(Scale scale)
        {
            // A null Id marks a new row. CreatedAt is reset to now on every save, updates
            // included.
            return new LocalScale { Id = scale.Id > 0 ? scale.Id : (int?)null, Name = scale.Name, Intervals = JSONService.Serialize(scale.OpenIntervals), IsDeleted = scale.IsRemoved, CreatedAt = DateTime.UtcNow, Root = (int)scale.Root, Octave = scale.OctaveInc };
        }

        static Scale FromLocal(LocalScale item)
        {
            var scale = new Scale(0, item.Name, JSONService.Deserialize<int[]>(item.Intervals), null).At((Zendelix.Services.Semitone)item.Root);
            scale.Id = item.Id ?? 0;
            scale.OctaveInc = item.Octave;
            scale.IsRemoved = item.IsDeleted;
            return scale;
        }

        static LocalChord ToLocal(Chord chord)
        {
            // The Name column holds FullName and ShortName holds Name. FromLocal reads only the
            // Name column back and uses it for both names.
            return new LocalChord { Id = chord.Id > 0 ? chord.Id : (int?)null, Name = chord.FullName, ShortName = chord.Name, Intervals = JSONService.Serialize(chord.Formula), ChordGroup = chord.IsCustom ? CustomGroup : 0, AddTime = DateTime.UtcNow };
        }

        static Chord FromLocal(LocalChord item)
        {
            var chord = new Chord(item.Name, item.Name, JSONService.Deserialize<int[]>(item.Intervals), item.ChordGroup == CustomGroup ? ChordGroup.Other : ChordGroup.CommonChords);
            chord.Id = item.Id ?? 0;
            return chord;
        }
    }
}
