/*
 * Disposable contract with a write-only AutoSelectedScale property that takes a Scale.
 */
using System;
using PianoCompanion.Engine.Services;
using System.Runtime.CompilerServices;

namespace PianoCompanion.Screens
{
	public interface IScalesList : IDisposable
	{
		Scale AutoSelectedScale { [MethodImpl(MethodImplOptions.NoInlining)]
		set; }
	}
}
