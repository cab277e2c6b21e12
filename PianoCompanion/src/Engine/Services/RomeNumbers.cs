namespace PianoCompanion.Engine.Services
{
    public sealed class RomeNumbers
    {
        private static string[] _romeNumbers;
        static RomeNumbers()
        {
            // Numeral n sits at index n - 1.
            _romeNumbers = new[] { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "XI", "XII" };
        }
    }
}
