/*
 * Holds scale statics: common and popular scale ids, and a chord-list cache keyed by string.
 * Setting a different scale-degree notation empties that cache, since the cached lists depend on
 * it. Setting the same value leaves the cache alone, and a null cache is skipped.
 */
using System.Collections.Generic;
using ServiceStack.Text;
using Zendelix.Engine;
using PianoCompanion.Engine.Services;

namespace Zendelix.Services
{
    public sealed class ScaleService
    {
        private static ScaleDegreeNotation _scaleDegreeNotation;

        public static int[] CommonScalesIds = new int[8] { 3, 4, 5, 12, 13, 77, 86, 87 };

        public static readonly int[] PopularScalesIds;

        private static Dictionary<string, List<Chord>> _generateChordListCache;

        public static ScaleDegreeNotation ScaleDegreeNotation
        {
            set
            {
                if (ScaleService._scaleDegreeNotation != value)
                {
                    ScaleService._scaleDegreeNotation = value;
                    ScaleService._generateChordListCache?.Clear();
                }
            }
        }
    }
}
