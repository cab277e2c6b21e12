using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Sequencer
{
    /// <summary>The saved songs by name, as the progression dialogs list them: those the app's SongService keeps.</summary>
    public sealed class SongContainer
    {
        private readonly SongService _service;

        private SongContainer(SongService service) { _service = service; }

        public static SongContainer Default => new SongContainer(Zendelix.Services.Container.Resolve<SongService>());

        public int Count => _service.Songs.Count;

        public string GetNameAt(int index) => _service.Songs[index].Name;

        public Song GetSong(string name) => _service.Songs.FirstOrDefault(s => s.Name == name);

        public void RemoveSong(string name)
        {
            _service.Songs.RemoveAll(s => s.Name == name);
            _service.Save();
        }

        /// <summary>Keeps the track as the song of that name: over the one there is, else as a new song.</summary>
        public void SaveSong(string name, Track track)
        {
            var song = GetSong(name);
            if (song == null)
                Song.FromMemory(track).Name = name;
            else
            {
                song.Update(track);
                _service.Save();
            }
        }

        public List<Song> GetSongList(PianoCompanion.Engine.Services.Instrument instrument) => _service.Songs;
    }
}
