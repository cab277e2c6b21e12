using System;
using System.Linq;
using Zendelix.Dto;

namespace PianoCompanion.Engine.Services {
	public enum ScaleFormatting
	{
		UserScales
	}

	public sealed partial class Scale
	{
		FingeringShortDto[] _fingerings;

		/// <summary>The right-hand fingerings known for the scale; the standard one (id Guid.Empty) first.</summary>
		public FingeringShortDto[] Fingerings {
			get {
				return _fingerings ?? (_fingerings = new[] { StandardFingering () });
			}
			set {
				_fingerings = value;
			}
		}

		/// <summary>Thumb on the root, then groups of three and four fingers, the top note one finger higher (C major: 1 2 3 1 2 3 4 5).</summary>
		FingeringShortDto StandardFingering ()
		{
			var count = offsets ().Length;
			var fingers = Enumerable.Range (0, count).Select (i => new[] { 1, 2, 3, 1, 2, 3, 4 } [i % 7]).ToList ();
			fingers.Add (Math.Min (5, fingers.LastOrDefault () + 1));
			return new FingeringShortDto { Id = Guid.Empty.ToString (), Name = "Standard", Semitone = root, InstrumentId = 34, RightHand = string.Join (" ", fingers) };
		}

		public FingeringShortDto GetFingeringById (Guid id)
		{
			return Fingerings.FirstOrDefault (o => o.Id == id.ToString ());
		}

		/// <summary>Adds the fingering unless one with its id is known.</summary>
		public void AddFingering (FingeringShortDto fingering)
		{
			if (Fingerings.All (o => o.Id != fingering.Id))
				Fingerings = Fingerings.Concat (new[] { fingering }).ToArray ();
		}

		public string TextualDescription (ScaleFormatting formatting)
		{
			return ToString ();
		}
	}
}
