/*
 * Note names paired with pitch classes. Each instance holds a letter index (Value, 0–6 for C to
 * B), a pitch class (Note, 0–11) and an optional accidental. The static constructor builds the 21
 * flat, natural and sharp names once and reuses those same instances in every lookup table.
 * Comparison orders by pitch class, then by letter. The explicit casts convert between a Semitone
 * and its pitch class through the sharp table.
 */
using System;
using System.Text.RegularExpressions;

namespace Zendelix.Services
{
    public sealed partial class Semitone : IComparable
    {
        private static readonly Regex semitoneNameRegex;
        public static readonly Semitone CFlat;
        public static readonly Semitone C;
        public static readonly Semitone CSharp;
        public static readonly Semitone DFlat;
        public static readonly Semitone D;
        public static readonly Semitone DSharp;
        public static readonly Semitone EFlat;
        public static readonly Semitone E;
        public static readonly Semitone ESharp;
        public static readonly Semitone FFlat;
        public static readonly Semitone F;
        public static readonly Semitone FSharp;
        public static readonly Semitone GFlat;
        public static readonly Semitone G;
        public static readonly Semitone GSharp;
        public static readonly Semitone AFlat;
        public static readonly Semitone A;
        public static readonly Semitone ASharp;
        public static readonly Semitone BFlat;
        public static readonly Semitone B;
        public static readonly Semitone BSharp;
        public static readonly Semitone[] Values;
        public static readonly Semitone[] Notes;
        public static readonly Semitone[] NotesWithSharps;
        public static readonly Semitone[] NotesWithFlats;
        private int _value;
        private int _note;
        private AccidentalType? _accidental;

        /// <summary>
        /// This is the letter index into CDEFGAB, not a pitch; ServiceStackSerializer writes this
        /// number for a Semitone.
        /// </summary>
        public int Value
        {
            get { return this._value; }
            private set { this._value = value; }
        }

        /// <summary>
        /// Pitch class, 0 for C up to 11 for B.
        /// </summary>
        public int Note
        {
            get { return this._note; }
            private set { this._note = value; }
        }

        /// <summary>
        /// Natural for the built-in naturals; null when constructed without a type.
        /// </summary>
        public AccidentalType? Accidental
        {
            get { return this._accidental; }
            private set { this._accidental = value; }
        }

        /// <summary>
        /// value must be 0–6 or the CDEFGAB indexer throws; only Sharp and Flat add a suffix to the
        /// name.
        /// </summary>
        public Semitone(int value, AccidentalType? type = null)
        {
            this.Value = value;
            this.NameShort = this.Name = "CDEFGAB"[value] + (type == AccidentalType.Sharp ? "#" : type == AccidentalType.Flat ? "b" : "");
            // Natural pitch plus 1 for a sharp or 11 for a flat, wrapped mod 12. For example,
            // CFlat is (0+11)%12=11, FFlat is (5+11)%12=4 and BSharp is (11+1)%12=0.
            this.Note = (new[] { 0, 2, 4, 5, 7, 9, 11 }[value] + (this.Name.EndsWith("#") ? 1 : this.Name.EndsWith("b") ? 11 : 0)) % 12;

            // A given type is kept as is. Without one, Name has no suffix, so neither check
            // matches and Accidental stays null.
            if (type.HasValue)
                this.Accidental = type;
            else
                if (this.Name.EndsWith("b"))
                this.Accidental = AccidentalType.Flat;
            else
                    if (this.Name.EndsWith("#"))
                this.Accidental = AccidentalType.Sharp;
        }

        public string Name { get; }

        public string NameShort { get; }

        public override string ToString() => Name;

        public static readonly Semitone None = null;

        /// <summary>
        /// This sorts after null or a non-Semitone (returns 1). Equal pitch classes fall back to
        /// the letter, so CSharp (Value 0) precedes DFlat (Value 1) and CFlat precedes B.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as Semitone;
            return other == null ? 1 : this.Note != other.Note ? this.Note.CompareTo(other.Note) : this.Value.CompareTo(other.Value);
        }

        /// <summary>
        /// Yields the pitch class; a null semitone throws NullReferenceException.
        /// </summary>
        public static explicit operator int(Semitone semitone)
        {
            return semitone.Note;
        }

        public static explicit operator Semitone(int pitchClass)
        {
            // The double modulo maps negatives into 0–11: -1 gives ((-1%12)+12)%12 = 11, which is
            // B, and 13 gives 1, which is CSharp. Black keys always come back spelled as sharps.
            return NotesWithSharps[((pitchClass % 12) + 12) % 12];
        }

        static Semitone()
        {
            // Letter captures a leading name such as C#; an optional slash and second name may
            // follow only at the end of the string, as in C#/Db.
            semitoneNameRegex = new Regex("^(?<Letter>[A-G][b#]?)(?:/(?:[A-G][b#]?$))?");
            CFlat = new Semitone(0, AccidentalType.Flat);
            C = new Semitone(0, AccidentalType.Natural);
            CSharp = new Semitone(0, AccidentalType.Sharp);
            DFlat = new Semitone(1, AccidentalType.Flat);
            D = new Semitone(1, AccidentalType.Natural);
            DSharp = new Semitone(1, AccidentalType.Sharp);
            EFlat = new Semitone(2, AccidentalType.Flat);
            E = new Semitone(2, AccidentalType.Natural);
            ESharp = new Semitone(2, AccidentalType.Sharp);
            FFlat = new Semitone(3, AccidentalType.Flat);
            F = new Semitone(3, AccidentalType.Natural);
            FSharp = new Semitone(3, AccidentalType.Sharp);
            GFlat = new Semitone(4, AccidentalType.Flat);
            G = new Semitone(4, AccidentalType.Natural);
            GSharp = new Semitone(4, AccidentalType.Sharp);
            AFlat = new Semitone(5, AccidentalType.Flat);
            A = new Semitone(5, AccidentalType.Natural);
            ASharp = new Semitone(5, AccidentalType.Sharp);
            BFlat = new Semitone(6, AccidentalType.Flat);
            B = new Semitone(6, AccidentalType.Natural);
            BSharp = new Semitone(6, AccidentalType.Sharp);
            // Twenty-one entries grouped by letter from C to B, each as flat, natural, then sharp.
            Values = new[]
            {
              CFlat,
              C,
              CSharp,
              DFlat,
              D,
              DSharp,
              EFlat,
              E,
              ESharp,
              FFlat,
              F,
              FSharp,
              GFlat,
              G,
              GSharp,
              AFlat,
              A,
              ASharp,
              BFlat,
              B,
              BSharp
            };

            // Naturals only, indexed by Value.
            Notes = new[]
            {
              C,
              D,
              E,
              F,
              G,
              A,
              B
            };

            // The index equals the pitch class (CSharp at 1, B at 11), which the int cast relies
            // on.
            NotesWithSharps = new[]
            {
              C,
              CSharp,
              D,
              DSharp,
              E,
              F,
              FSharp,
              G,
              GSharp,
              A,
              ASharp,
              B
            };

            // Uses the same pitch-class indexing as NotesWithSharps, spelled with flats.
            NotesWithFlats = new[]
            {
              C,
              DFlat,
              D,
              EFlat,
              E,
              F,
              GFlat,
              G,
              AFlat,
              A,
              BFlat,
              B
            };
        }
    }
}
