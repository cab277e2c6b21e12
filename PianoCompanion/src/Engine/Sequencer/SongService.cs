/*
 * Holds the song list together with a settings manager and a chord service given to its
 * constructor, and keeps it in songs.json in the data folder. Songs returns the live list rather
 * than a copy: callers that edit it call Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            _manager = manager;
            _chordService = chordService;
            Load();
        }

        public static string FilePath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "songs.json");

        /// <summary>A song as stored: its name, times, tempo, key (the root of its major scale), and per item the chord's key (a scale
        /// item's "scale id@root", r when reversed), octave, duration, repeats, note value, accidental and the chord's root as written.</summary>
        private sealed class StoredSong
        {
            public string Name { get; set; }
            public DateTime Created { get; set; }
            public DateTime Updated { get; set; }
            public int Tempo { get; set; }
            public int? Key { get; set; }
            public string[][] Items { get; set; }
        }

        public void Load()
        {
            var stored = System.IO.File.Exists(FilePath) ? System.Text.Json.JsonSerializer.Deserialize<StoredSong[]>(System.IO.File.ReadAllText(FilePath)) : new StoredSong[0];
            _songs = stored.Select(s => new Song(s.Name) { Created = s.Created, Updated = s.Updated, Tracks = new List<Track> { ToTrack(s) }, Service = this }).ToList();
        }

        private static StoredSong ToStored(Track track)
        {
            return new StoredSong { Tempo = track.Tempo, Key = track.Scale == null ? null : (int)track.Scale, Items = track.Items.Select(i => new[] { i is TrackItemScale s ? s.Scale.Id + "@" + (int)s.Scale.Root + (s.Reverse ? "r" : "") : i.Chord.Chord.Key,
                i.Octave.ToString(), i.Duration.ToString(), i.Repeats.ToString(), i.Measure.NoteCount.ToString(), ((int)i.ChordAccidentalChange).ToString(), i.Written.Chord.RootNoteName }).ToArray() };
        }

        private static Track ToTrack(StoredSong stored)
        {
            var track = new Track { Tempo = stored.Tempo };
            if (stored.Key != null)
                track.Scale = Container.Resolve<PianoCompanion.Engine.Services.ScaleService>().Major.At((Semitone)stored.Key.Value);
            foreach (var fields in stored.Items)
            {
                var scale = fields[0].Split('@');
                var item = scale.Length == 1 ? new TrackItem(new TrackItemChord(new Chord { Key = fields[0] }.SpelledOn(fields[6]))) : new TrackItemScale {
                    Scale = Container.Resolve<PianoCompanion.Engine.Services.ScaleService>().Scales[int.Parse(scale[0])].At((Semitone)int.Parse(scale[1].TrimEnd('r'))), Reverse = scale[1].EndsWith("r") };
                item.Octave = int.Parse(fields[1]);
                item.Duration = int.Parse(fields[2]);
                item.Repeats = int.Parse(fields[3]);
                item.Measure.NoteCount = int.Parse(fields[4]);
                item.ChordAccidentalChange = (ChordAccidentalChangeEnum)int.Parse(fields[5]);
                track.AddItem(item);
            }
            track.IsDirty = false;
            return track;
        }

        /// <summary>A copy of the track's tempo and items, as a song keeps it.</summary>
        public static Track Copy(Track track)
        {
            return ToTrack(ToStored(track));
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

        /// <summary>Keeps the song (last in the list) and saves the list.</summary>
        public void SaveLastSong(Song song)
        {
            _songs.Remove(song);
            _songs.Add(song);
            song.Service = this;
            Save();
        }

        public void Save()
        {
            var stored = _songs.Select(s => { var t = ToStored(s.Tracks[0]); t.Name = s.Name; t.Created = s.Created; t.Updated = s.Updated; return t; });
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(stored));
        }
    }
}
