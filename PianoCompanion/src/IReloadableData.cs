/*
 * Contract for objects that refresh their data through a parameterless Reload.
 */
using PianoCompanion;
using Zendelix;
using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	public interface IReloadableData
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Reload();
	}
}
