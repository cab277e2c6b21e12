/*
 * Writes errors to standard error. With no args, the format text is printed raw, so stray braces
 * cannot make string.Format throw.
 */
using System;

namespace Zendelix.Services
{
    public sealed class DefaultLogger : ILogger
    {
        public void Error(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }

        public void Error(string format, params object[] args)
        {
            Console.Error.WriteLine(args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
