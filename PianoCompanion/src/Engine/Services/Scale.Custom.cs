using System.Linq;
using Sonorous.Theory;
using Zendelix.Dto;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services {
	/// <summary>A user's scale: a built-in scale type placed on a root, in an octave, under its own name.</summary>
	public sealed partial class Scale
	{
		/// <summary>A scale of the type on the note (1 = C, counting sharps).</summary>
		public Scale (int note, ScaleType type) : this (Zendelix.Services.Semitone.NotesWithSharps [(note + 11) % 12], type, 0)
		{
		}

		public Scale (Semitone root, ScaleType type, int octave) : this (0, TypeScale (type).name, TypeScale (type).OpenIntervals, null)
		{
			this.root = (int)root;
			rootName = root;
			Type = type;
			OctaveInc = octave;
		}

		static Scale TypeScale (ScaleType type)
		{
			return Container.Instance.Get<ScaleService> ().Scales [(int)type];
		}

		public ScaleType Type { get; private set; }

		/// <summary>The built-in scale this one is made from: itself, or the first with the same steps.</summary>
		ScaleType TypeOf ()
		{
			if (Type != 0 || !IsCustom)
				return Type != 0 ? Type : (ScaleType)id;
			var same = Container.Instance.Get<ScaleService> ().Scales.Values.FirstOrDefault (o => !o.IsCustom && o.OpenIntervals.SequenceEqual (OpenIntervals));
			return (ScaleType)(same == null ? 1 : same.Id);
		}

		public string SectionName { get; set; }

		public int OctaveInc { get; set; }
	}
}
