/*
 * Toggle flags, one bit each from Sharp (1) to DoubleFlat (16), so they combine; no member is 0.
 */
using System;

namespace Zendelix.Services
{
    [Flags]
    public enum ToggleAction
    {
        Sharp = 1,
        Flat = 2,
        Set = 4,
        Unset = 8,
        DoubleFlat = 16
    }
}
