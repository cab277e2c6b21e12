using CoreAnimation;

namespace Zendelix.Util
{
    public static class Util
    {
        /// <summary>Seconds from the media clock, the one the run loop's timers keep.</summary>
        public static double Time()
        {
            return CAAnimation.CurrentMediaTime();
        }
    }
}
