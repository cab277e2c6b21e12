using System;
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Helper;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>Keys chosen by pressing them: a press toggles the key's note, lights the chosen keys and tells NoteChanged.
	/// The scale picked among those the keys gave (Reverse Scale Lookup).</summary>
	public partial class VCPiano
	{
		readonly List<int> _chosen = new List<int>();

		public Scale SelectedScale { private get; set; }

		public Scale GetSelectedScale()
		{
			return SelectedScale;
		}

		public event EventHandler<NoteChangedEventArgs> NoteChanged;

		public event PianoKeyPressed PianoKeyPressed { add { KeyPressed += value; } remove { KeyPressed -= value; } }

		public int[] SelectedPitchClasses { get { return _chosen.Select(o => o % 12).Distinct().ToArray(); } }

		public void ToggleNote(int key)
		{
			bool on = !_chosen.Remove(key);
			if (on)
				_chosen.Add(key);
			SelectedNotes = _chosen.ToList();
			NoteChanged?.Invoke(this, new NoteChangedEventArgs(key % 12, key, 100, on));
		}
	}
}
