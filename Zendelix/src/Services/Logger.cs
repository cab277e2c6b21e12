/*
 * Static logging facade that forwards every error overload to the DefaultLogger held in _impl;
 * LogEvent writes only to debug output.
 */
using System;

namespace Zendelix.Services
{
    public sealed class Logger
    {
        private static ILogger _impl = new DefaultLogger();

        public static void PersistError(Exception ex)
        {
            _impl.Error(ex);
        }

        public static void Error(Exception ex)
        {
            _impl.Error(ex);
        }

        public static void Error(string format, Exception ex)
        {
            // ex binds as the single params argument, so a {0} in format is replaced by the
            // exception's text.
            _impl.Error(format, ex);
        }

        public static void Error(string format, params object[] args)
        {
            _impl.Error(format, args);
        }

        public static void LogEvent(string name)
        {
            System.Diagnostics.Debug.WriteLine(name);
        }
    }
}
