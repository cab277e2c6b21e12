// Stands in for the crash and error reporting kit (Google Analytics errors through Crashlytics):
// errors are accepted and dropped, as there is no reporting service here.
using System;

namespace Crashlytics
{
	public enum GAIErrorFatality
	{
		NonFatal
	}

	public static class GAIController
	{
		public static void LogError(Exception error, GAIErrorFatality fatality, object info)
		{
		}
	}
}
