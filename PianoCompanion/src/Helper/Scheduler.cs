/*
 * Runs an action on the main thread after a delay in milliseconds.
 */
using System;
using Foundation;

namespace PianoCompanion.Helper
{
	public static class Scheduler
	{
		public static void ScheduleOnUIThread(Action action, int milliseconds)
		{
			NSTimer.CreateScheduledTimer(TimeSpan.FromMilliseconds(milliseconds), t => action());
		}
	}
}
