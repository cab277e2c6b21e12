/*
 * A track holds an ordered list of track items together with tempo, beats per measure, scale
 * settings, a dirty flag and a play-once flag. It exposes events for added, removed and reloaded
 * items and for state changes, and the play position: the item the player is at. Each change to its
 * items, key or tempo marks it dirty, until a song keeps it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Engine;
using Zendelix.Util;
using Zendelix.Services;

namespace PianoCompanion.Engine.Sequencer
{
    /// <summary>The item a track is at; OnChord while the player sounds it.</summary>
    public readonly record struct TrackPosition(int Index, bool OnChord = false);

    public sealed class Track
    {
        public const int MIN_TEMPO = 40;
        public const int MAX_TEMPO = 240;

        public event EventHandler<EventArgs> ItemAdded;
        public event EventHandler<EventArgs> ItemRemoved;
        public event EventHandler<EventArgs> StateChanged;
        public event EventHandler<EventArgs> ItemsReloaded;

        private int _scaleId;
        public int ScaleId { set { _scaleId = value; } }

        private Semitone _scaleSemitone;
        public Semitone ScaleSemitone { set { _scaleSemitone = value; } }

        /// <summary>
        /// Nullable, so a track can be stored with no scale root at all.
        /// </summary>
        private int? _scaleRootId;
        public int? ScaleRoot { set { _scaleRootId = value; } }

        private List<TrackItem> _items = new List<TrackItem>();
        public List<TrackItem> Items { get { return _items; } set { _items = value; } }

        private bool _isDirty;
        /// <summary>Changed since a song kept it: the track or one of its items; setting it sets the items' flags too.</summary>
        public bool IsDirty { get { return _isDirty || _items.Any(i => i.IsDirty); } set { _isDirty = value; _items.ForEach(i => i.IsDirty = value); } }

        private bool _playOnce;
        public bool PlayOnce { set { _playOnce = value; } }

        private int _tempo = 120
            ;
        public int Tempo { get { return _tempo; } set { _tempo = Math.Max(MIN_TEMPO, Math.Min(MAX_TEMPO, value)); _isDirty = true; StateChanged?.Invoke(this, EventArgs.Empty); } }

        private int _beatsPerMeasure;
        public int BeatsPerMeasure { set { _beatsPerMeasure = value; } }

        public static Track Instance { get; set; } = new Track();

        private TrackItem _trackItem;
        /// <summary>The item at the play position; setting another puts it in that item's place.</summary>
        public TrackItem TrackItem { get { return _trackItem; } set { if (value != null && Position.Index < Count && _items[Position.Index] != value) { _items[Position.Index] = value; _isDirty = true; } _trackItem = value; } }

        public PianoCompanion.Engine.Services.Scale Scale { get; set; }

        public PianoCompanion.Engine.Services.Instrument Instrument { get; set; }

        public TrackPosition Position { get; private set; }

        public int Count { get { return _items.Count; } }

        public TrackPosition Last { get { return new TrackPosition(Count - 1); } }

        public Track() { }

        public Track(int tempo, int beatsPerMeasure) { }

        public void AddItem(TrackItem item, int position = -1)
        {
            _items.Insert(position < 0 || position > Count ? Count : position, item);
            _isDirty = true;
            ItemAdded?.Invoke(this, EventArgs.Empty);
        }

        public void MoveUp(int position) { }

        public void Move(int offset, int position) { }

        public void MoveDown(int position) { }

        public void MoveChordProgressionItem(int from, int to)
        {
            var item = _items[from];
            _items.RemoveAt(from);
            _items.Insert(to, item);
            _isDirty = true;
            ItemsReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Moves the play position to the item at index.</summary>
        public void MoveTo(int index)
        {
            Position = new TrackPosition(index);
            TrackItem = index >= 0 && index < Count ? _items[index] : null;
        }

        public void removeItem(int position)
        {
            _items.RemoveAt(position);
            _isDirty = true;
            if (Position.Index >= Count)
                MoveTo(Math.Max(Count - 1, 0));
            ItemRemoved?.Invoke(this, EventArgs.Empty);
        }

        public void Update(Track track) { }

        public void RemoveAll(bool silent = false)
        {
            _items.Clear();
            _isDirty = true;
            MoveTo(0);
            if (!silent)
                ItemsReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the key, spelled as it is written (D♭, not C♯), and moves each catalogue chord and each scale item by the same
        /// interval, so they keep their degrees; a chord on a degree of the key is spelled on that degree's letter (G♭ in D♭).
        /// </summary>
        public void ChangeKey(PianoCompanion.Engine.Services.Scale key)
        {
            int shift = (int)key - (int)Scale;
            key = key.AtSpelled(key.Root);
            foreach (var item in _items)
                if (item is TrackItemScale scaleItem)
                    scaleItem.Scale = scaleItem.Scale.AtSpelled((Semitone)((int)scaleItem.Scale + shift));
                else if (item.Chord.Chord.TypeIndex >= 0)
                {
                    int root = ((item.Chord.Chord.Root + shift) % 12 + 12) % 12, degree = Array.IndexOf(key.PitchClasses, root);
                    var chord = PianoCompanion.Engine.Services.ChordService.Build(root, item.Chord.Chord.TypeIndex);
                    item.Chord = new TrackItemChord(degree < 0 ? chord : chord.SpelledOn(key.NoteNames[degree]));
                }
            Scale = key;
            _isDirty = true;
            ItemsReloaded?.Invoke(this, EventArgs.Empty);
        }

        public int Size { get { return _items.Count; } }

        public void Reset() { }

        /// <summary>Inserts at offset a copy of the length items from start, each with a chord of its own.</summary>
        public void CopyRange(int start, int length, int offset)
        {
            _items.InsertRange(offset, _items.GetRange(start, length).Select(i => i.Clone()).ToList());
            _isDirty = true;
            ItemsReloaded?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() { }
    }
}
