namespace PianoCompanion.Controls
{
    /// <summary>App-wide holder of the keyboard settings the piano and staff controls read.</summary>
    public sealed class MainApp
    {
        public static readonly MainApp Instance = new MainApp();

        public KeyboardSettings Settings { get; } = new KeyboardSettings();

        public sealed class KeyboardSettings
        {
            /// <summary>Keyboard size: 3 = 25 keys, 4 = 37, 5 = 49, 6 = 61, other = 88.</summary>
            public int Version { get; set; } = 4;

            /// <summary>Key count that overrides the one given by Version.</summary>
            public int? MaxKeys { get; set; }

            /// <summary>The keyboard starts at a C (its C keys are marked as roots).</summary>
            public bool KeyboardC3 { get; set; } = true;

            /// <summary>Semitones from C to the first key.</summary>
            public int Offset { get; set; }
        }
    }
}
