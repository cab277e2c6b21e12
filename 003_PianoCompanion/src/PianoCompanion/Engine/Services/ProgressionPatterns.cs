using Zendelix.Services;
using System;
using System.Collections.Generic;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services.Chords;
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

		public void FillTrack(Track t, Semitone semitone, ProgressionPattern pp, int key, int step = 1, int count = 1)
		{
			t.Items.Clear();
			float rand;
			for (int i = 1; i <= count; i++)
			{
				for(int j = 0; j < pp.Chords.Length; j++)
				{
					rand = i%3  + j%5 + key / (j+1); 
					t.Operations.Add(new Operation { Sign = +1, SemitonesCount = 12 });
					t.Operations.Add(new Operation { Sign = -1, SemitonesCount = 0 });
					t.Operations.Add(new Operation { Sign = +1, SemitonesCount = 12 });
					t.Operations.Add(new Operation { Sign = -1, SemitonesCount = 0 });
					t.Items.Add(new TrackItem { Operation = new Operation { Sign = +1, SemitonesCount = (int)(rand!=0?(rand/Math.Abs(rand)):-1) } });
					t.Items.Add(new TrackItem { Operation = new Operation { Sign = -1, SemitonesCount = 0 } });
					t.Items.Add(new TrackItem { Operation = new Operation { Sign = +1, SemitonesCount = 1 } });
					t.Items.Add(new TrackItem { Operation = new Operation { Sign = -1, SemitonesCount = 0 } });

					t.Items.Add(new TrackItem { Type = TrackItemType.Chord, Chord = _chordService.ProcessChord("C")});

					t.Items.Last().MasterChord = _chordService.ProcessChord((pp.Chords[j]).ToString());
					t.Items.Last().InstrumentType = Instrument.Vibraphone;
					t.Items.Last().Spacer = 0.1f;
					t.Items.Last().Step = step;
					t.Items.Last().PlayMode = PlayMode.Arpeggio;

					t.Items.Last().Duration = 1;
					t.Items.Last().Key = 0;
				}

			}
		}

        public void ParseFromNotesString(Track track, Semitone semitone, AbstractMode mode, string text, int key, int step = 1, int count = 1)
        {
            track.Items.Clear();

            for (byte i = 0; i <= 15; i++)
            {
                track.Operations.Add(new Operation {Sign = -1, SemitonesCount = 0});
            }

            track.Operations.Add(new Operation { Sign = -1, SemitonesCount = 12 });

            string note;

            foreach (var c in text)
            {
                if (c == ' ' || c == ')' || c == '(' || c == ',' || c == ']' || c == '[')
                {
                    continue;
                }

                switch (c)
                {
                    case '-':
                        track.Items.Add(new TrackItem { Operation = new Operation { Sign = -1, SemitonesCount = 0 }, Type = TrackItemType.Silence, Key = 0 });
                        break;
                    case '+' :
                        track.Items.Add(new TrackItem { Operation = new Operation { Sign = +1, SemitonesCount = 0 }, Type = TrackItemType.Silence, Key = 0 });
                        break;
                    default:
                        note = c + "";
                        if (c == '#' || c == 'b')
                        {
                            note = track.Items.Last().MasterChord.Notes[0].ToString() + c; 
                        }
                        note = semitone.GetSharp(note);
                        
                        track.Items.Add(new TrackItem
                            {
                                Type = TrackItemType.Formula,
                                Chord = mode.ResolveChordDegree(note, ChordsFilterMode.All),
                                MasterChord = _chordService.ProcessChord(note),
                                ChordChanges = new List<string>(),
                                Scale = _chordService.GetScaleByModeAndKey(mode, note).FirstOrDefault(),
                                Duration = 0.5,
                                Key = 1, 
                                InstrumentType = Instrument.Vibraphone,
                                Spacer = 0.1f,
                                Step = step,
                                PlayMode = PlayMode.Arpeggio,
                            });
                        break;
                }
            }
        }
	}
}
