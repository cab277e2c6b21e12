using Zendelix.Services;
using System;
using System.Collections.Generic;
using PianoCompanion.Engine.Sequencer;
using System.Linq;

namespace PianoCompanion.Engine.Services
{
	public sealed class ProgressionPattern
	{
        private int[] _chords;

		public int[] Chords
		{
			get { return _chords; }
			set { _chords = value; }
		}

        private ModeType _type;
		public ModeType Type
		{
			get { return _type; }
			set { _type = value; }
		}
		public ProgressionPattern(ModeType type, params int[] chords)
		{
			_type = type;
			_chords = chords;
		}
	}
	public sealed class ProgressionPatterns
	{
		private IList<ProgressionPattern> _patterns;
		public IList<ProgressionPattern> Patterns
		{
			get { return _patterns; }
		}
		private ChordService _chordService;
		private Random _random;
		public ProgressionPatterns(ChordService chordService)
		{
			_chordService = chordService;
			InitPatterns();
		}
		private void InitPatterns() 
		{
			_patterns = new List<ProgressionPattern> ();

			var ps = _patterns;

			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 2, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 2, 5, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 2, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 4, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 4, 2));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 6, 3, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 4, 5, 1, 1));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 4, 5, 3, 6));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 2, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 4, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Ionian, 1, 5, 6, 3, 4, 1, 4, 5));

			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 2, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 2, 5, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 5, 2, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 6, 4, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 6, 3, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 4, 5, 3, 6));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 5, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 2, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 1, 4, 6, 5));
			ps.Add(new ProgressionPattern(ModeType.Aeolian, 2, 5, 1));

			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 6, 4));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 5, 6));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Dorian, 1, 2, 4, 1));

			ps.Add(new ProgressionPattern(ModeType.Lydian, 1, 2, 5, 1));
			ps.Add(new ProgressionPattern(ModeType.Lydian, 1, 2, 1, 4));
		}
	}
}
