/*
 * Contract for persisted chords and scales plus a string key-value store: counts, saving, bulk
 * adding, fetching by id, listing and marking entries deleted by id.
 */
using System.Collections.Generic;
using Zendelix.Services;
using PianoCompanion.Dto;

namespace PianoCompanion.Engine.Services
{
    public interface ILocalStorage
    {
        bool HasChords { get; }

        bool HasScales { get; }

        int SaveScale(Scale scale);

        int SaveChord(Chord chord);

        IEnumerable<Chord> GetChords(bool includeCustom = true);

        /// <summary>
        /// Both flags have defaults, so a call with no arguments includes custom entries and leaves
        /// out removed ones.
        /// </summary>
        IEnumerable<Scale> GetScales(bool includeCustom = true, bool includeRemoved = false);

        int AddScales(IEnumerable<Scale> scales);

        Scale GetScale(int id);

        int AddChords(List<Chord> chords);

        Chord GetChord(int id);

        int MarkChordDeleted(int id);

        int MarkScaleDeleted(int id);

        bool HasKey(string key);

        string[] getStringArray(string key);

        void SetObject(string key, string[] value);

        void setItem(string key, string value);
    }
}
