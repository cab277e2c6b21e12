using System;

namespace Zendelix.Services
{
    public sealed class DefaultLogger : ILogger
    {
        public void Error(Exception ex)
        {
        }

        public void Error(string format, params object[] args)
        {
        }
    }
}
