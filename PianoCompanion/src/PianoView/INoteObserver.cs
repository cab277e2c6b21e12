/*
 * Callback contract for note events: NoteOn receives a note number and a velocity, NoteOff only
 * the note number.
 */
namespace PianoView {
	public interface INoteObserver {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void NoteOn (int notenr, int velocity);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void NoteOff (int notenr);
	}
}
