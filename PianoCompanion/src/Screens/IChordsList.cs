/*
 * Declares a write-only AutoSelectedChord property that takes a Chord.
 */
using PianoCompanion.Engine.Services;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Screens
{
	public interface IChordsList
	{
		Chord AutoSelectedChord { [MethodImpl(MethodImplOptions.NoInlining)]
		set; }
	}
}
