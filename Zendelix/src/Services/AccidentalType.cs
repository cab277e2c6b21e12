/*
 * Accidental flags; each named accidental has its own bit so values can combine, and Default is 0.
 */
using System;

namespace Zendelix.Services
{
    [Flags]
    public enum AccidentalType
    {
        Default = 0,
        Sharp = 1,
        Flat = 2,
        Natural = 4,
        DoubleFlat = 8,
        DoubleSharp= 16,
        TripleFlat = 32,
        TripleSharp = 64,
        QuadrupleFlat = 128,
        QuadrupleSharp = 256
    }
}
