/*
 * Delegate types for callbacks that receive a Library, a sequencer Track or a Song and return
 * nothing.
 */
using System.Runtime.CompilerServices;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens
{
	public delegate void LibrarySelectedHandler(Library library);
}

namespace PianoCompanion.Screens.ChordProgression
{
    public delegate void PatternSelectedHandler(PianoCompanion.Engine.Sequencer.Track progression);
    public delegate void SongSelectedHandler(PianoCompanion.Engine.Sequencer.Song song);
}
