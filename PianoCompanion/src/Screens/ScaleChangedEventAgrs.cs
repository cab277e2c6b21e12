/*
 * Carries one scale with an event; the scale is set only by the constructor.
 */
using System;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens
{
	public sealed class ScaleChangedEventAgrs : EventArgs
	{
		public ScaleChangedEventAgrs(Scale scale)
		{
			Scale = scale;
		}

		public Scale Scale { get; private set; }
	}
}
