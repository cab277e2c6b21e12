using System.Threading.Tasks;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
    /// <summary>Plays the notes of the keyboard controls through the app's player (in the Container).</summary>
    public static class PianoSounds
    {
        /// <summary>Key index counted in semitones from C3 (MIDI 48).</summary>
        public static void PlayNote(int key)
        {
            PlayMidiNote(48 + key);
        }

        /// <summary>Sounds a MIDI note for one second.</summary>
        public static async void PlayMidiNote(int note)
        {
            var player = Zendelix.Services.Container.Resolve<Player>();
            player.NoteOn(note, 100);
            await Task.Delay(1000);
            player.NoteOff(note);
        }
    }
}
