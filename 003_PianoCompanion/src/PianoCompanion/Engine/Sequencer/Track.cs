/*
 * A track holds an ordered list of track items together with tempo, beats per measure, scale
 * settings, a dirty flag and a play-once flag. It exposes events for added, removed and reloaded
 * items and for state changes. Every property is write-only except Size, which reads the item
 * count directly from the current list.
 */
using System;
using System.Collections.Generic;
using Zendelix.Engine;
using Zendelix.Util;
using Zendelix.Services;

namespace PianoCompanion.Engine.Sequencer
{
    public sealed class Track
    {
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

        private List<TrackItem> _items;
        public List<TrackItem> Items { set { _items = value; } }

        private bool _isDirty;
        public bool IsDirty { set { _isDirty = value; } }

        private bool _playOnce;
        public bool PlayOnce { set { _playOnce = value; } }

        private int _tempo
            ;
        public int Tempo { set { _tempo = value; } }

        private int _beatsPerMeasure;
        public int BeatsPerMeasure { set { _beatsPerMeasure = value; } }

        public static Track Instance { get; } = new Track();

        public TrackItem TrackItem { get; set; }

        public PianoCompanion.Engine.Services.Scale Scale { get; set; }

        public Track() { }

        public Track(int tempo, int beatsPerMeasure) { }

        public void AddItem(TrackItem item, int position = -1) { }

        public void MoveUp(int position) { }

        public void Move(int offset, int position) { }

        public void MoveDown(int position) { }

        public void removeItem(int position) { }

        public void Update(Track song) { }

        public void RemoveAll(bool silent = false) { }

        /// <summary>
        /// Reads _items directly, so it reflects whatever list was last assigned through Items.
        /// </summary>
        public int Size { get { return _items.Count; } }

        public void Reset() { }

        public void CopyRange(int start, int length, int offset) { }

        public void Dispose() { }
    }
}
