/*
 * Song holds a name, creation and update times and a list of tracks; the songs are kept by
 * SongService, which saves them again when a kept song's name is set.
 */
using System;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Sequencer
{
    public sealed class Song 
    {
        private List<Track> _tracks;

        public List<Track> Tracks { get { return _tracks; } set { _tracks = value; } }

        private DateTime _created;
        public DateTime Created { get { return _created; } set { _created = value; } }

        private DateTime _updated;
        public DateTime Updated { get { return _updated; } set { _updated = value; } }

        private string _name;
        public string Name { get { return _name; } set { _name = value; Service?.Save(); } }

        internal SongService Service;

        public Song() { }

        public Song(string name) { _name = name; }

        /// <summary>Keeps a copy of the track, which is then no longer dirty.</summary>
        public void Update(Track track) { _tracks = new List<Track> { SongService.Copy(track) }; _updated = DateTime.Now; track.IsDirty = false; }

        /// <summary>A song of a copy of the track, kept by the app's SongService (saved as its last song).</summary>
        public static Song FromMemory(Track track)
        {
            var song = new Song { Created = DateTime.Now };
            song.Update(track);
            Zendelix.Services.Container.Resolve<SongService>().SaveLastSong(song);
            return song;
        }
    }
}
