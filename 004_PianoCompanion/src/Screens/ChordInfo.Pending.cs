using System;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens
{
    // The chord details open these screens; their own jobs come with later issues, which replace these
    // stand-ins (the chord editors, the accidental dialog).

    public sealed class EditChordTitle : UIViewController
    {
        public Chord ChordItem { get; set; }
        public event Action<Chord> Saved;
    }

    public sealed class EditChord : UIViewController
    {
        public EditChord(Library library) { }
        public Chord ChordItem { get; set; }
        public event Action<Chord> Saved;
        public event Action Deleted;
    }

    public sealed class PreferAccidentalDialog : UIViewController
    {
        public Chord ChordItem { get; set; }
        public event Action<Chord> OnChanged;
    }
}
