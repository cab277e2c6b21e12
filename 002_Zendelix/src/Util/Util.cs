using System.Diagnostics;

namespace Zendelix.Util
{
    public static class Util
    {
        /// <summary>Seconds from a monotonic clock.</summary>
        public static double Time()
        {
            return Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency;
        }
    }
}
