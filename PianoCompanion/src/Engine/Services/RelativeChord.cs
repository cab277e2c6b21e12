/*
 * Holds a name, a number and an optional accidental for a chord, all write-only from outside; the
 * int constructor sets only the number.
 */
using Zendelix.Services;
namespace PianoCompanion.Engine.Services
{
    public sealed class RelativeChord
    {
        string _name;
        public string Name { set { _name = value; } }

        int _number;
        public int Number { set { _number = value; } }

        public RelativeChord() { }

        public RelativeChord(int num)
        {
            _number = num;
        }

        AccidentalType? _accidental;
        public AccidentalType? Accidental { set { _accidental = value; } }
    }
}
