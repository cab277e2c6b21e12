/*
 * Song holds a name, creation and update times and a list of tracks. All of them are write-only
 * from outside, set through their property setters.
 */
using System;
using System.Collections.Generic;
using Zendelix.Util;

namespace PianoCompanion.Engine.Sequencer
{
    public sealed class Song 
    {
        private List<Track> _tracks;

        public List<Track> Tracks { set { _tracks = value; } }

        private DateTime _created;
        public DateTime Created { set { _created = value; } }

        private DateTime _updated;
        public DateTime Updated { set { _updated = value; } }

        private string _name;
        public string Name { set { _name = value; } }

        public Song() { }

        public Song(string name) { }

        public void Update(Track song) { }
    }
}
