/*
 * Holds the song list together with a settings manager and a chord service given to its
 * constructor. Songs returns the live list rather than a copy, so edits made by callers change
 * what the service holds.
 */
using System.Collections.Generic;
using Zendelix.Util;
using Zendelix.Engine.Services;
using PianoCompanion.Engine.Services;
using Zendelix.Services;

namespace PianoCompanion.Engine.Sequencer
{
    public sealed class SongService
    {
        private readonly ISettingsManager _manager;
        private readonly ChordService _chordService;
        private List<Song> _songs;
        public List<Song> Songs { get { return _songs; } }

        public SongService(ISettingsManager manager, ChordService chordService)
        {
        }

        public void Load()
        {
        }

        private sealed class InversionComparer : IComparer<AccidentalPosition>
        {
            /// <summary>
            /// A single shared comparer instance, so sorts of AccidentalPosition values need not
            /// create a new one each time.
            /// </summary>
            public static readonly InversionComparer Instance = new InversionComparer();

            public int Compare(AccidentalPosition x, AccidentalPosition y)
            {
                return x.position.CompareTo(y.position);
            }
        }

        public void Transpose(Track track, Semitone semitone)
        {
        }

        public void PrepareTrackItem(TrackItem newItem, TrackItem previousItem)
        {
        }

        public void SaveLastSong(Song song)
        {
        }

        public void Save()
        {
        }
    }
}
