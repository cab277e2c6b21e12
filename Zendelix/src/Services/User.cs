/*
 * Carries a nullable rating and an elapsed time span, both settable.
 */
using System;

namespace Zendelix.Services
{
    public sealed class User
    {
        public double? Rating { get; set; }

        public TimeSpan PassedTime { get; set; }
    }
}
