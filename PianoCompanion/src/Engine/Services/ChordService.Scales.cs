using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services
{
	public sealed partial class ChordService
	{
		/// <summary>Fills the list with the scales placed on the root (spelled as <see cref="Scale.AtSpelled"/> does): the popular ones in their order, then the rest by name.</summary>
		public void AvailableScales(List<Scale> scales, Semitone root)
		{
			var service = Container.Instance.Get<ScaleService>();
			var rest = service.Scales.Values.Where(o => !o.IsRemoved && !service.PopularScales.Contains(o)).OrderBy(o => o.Name);
			scales.AddRange(service.PopularScales.Concat(rest).Select(o => o.AtSpelled(root)));
		}

		/// <summary>The triads on the scale's degrees as chords, named and spelled as the scale writes them (C♯m, B°).</summary>
		public List<Chord> GetChordsForScale(Scale scale)
		{
			return scale.Triads.Select(triad => {
				var root = triad.TrimEnd('m', '°', '+');
				var chord = Build(scale.PitchClasses[System.Array.IndexOf(scale.NoteNames, root)], System.Array.IndexOf(new[] { "", "m", "°", "+" }, triad.Substring(root.Length))).SpelledOn(root);
				chord.setShortName(triad);
				return chord;
			}).ToList();
		}
	}
}
