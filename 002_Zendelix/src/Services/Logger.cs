using System;

namespace Zendelix.Services
{
    public sealed class Logger
    {
        private static ILogger _impl;

        public static void PersistError(Exception ex)
        {
        }

        public static void Error(Exception ex)
        {

        }

        public static void Error(string format, Exception ex)
        {

        }

        public static void Error(string format, params object[] args)
        {

        }
    }
}
