using System;
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Helper;

namespace PianoCompanion.Controls
{
	/// <summary>Keys chosen by pressing them: a press toggles the key's note, lights the chosen keys and tells NoteChanged.</summary>
	public partial class VCPiano
	{
		readonly List<int> _chosen = new List<int>();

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
