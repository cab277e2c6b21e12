using System;
using System.Linq;
using AudioToolbox;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
	/// <summary>The scale being practised, played as a sequence by its practice settings.</summary>
	public sealed class ScalePractice
	{
		MusicPlayer _player;

		public Scale Scale { get; set; }

		/// <summary>The scale up and down once a measure, a beat a note at the tempo, in the octave; then its root as a whole note.</summary>
		public void Play()
		{
			EnsurePlayerStopped();
			var info = Scale.Info;
			var up = Scale.GetScaleFormula(info.OctaveInc, info.OctaveInc);
			var notes = Enumerable.Repeat(up.Concat(up.Reverse().Skip(1).Take(up.Length - 2)), info.MeasureCount).SelectMany(n => n).ToArray();
			var sequence = new MusicSequence();
			sequence.GetTempoTrack().AddNewExtendedTempoEvent(0, Math.Max(1, info.Tempo));
			var track = sequence.CreateTrack();
			for (int i = 0; i < notes.Length; i++)
			{
				track.AddMidiNoteEvent(i, new MidiNoteMessage(0, (byte)notes[i], Velocity(info.VolumeSynthesizer), 0, info.IsLegatoOn ? 1 : 0.5f));
				if (info.IsEchoOn)
					track.AddMidiNoteEvent(i + 0.5, new MidiNoteMessage(0, (byte)notes[i], Velocity(info.VolumeOneFromEcho), 0, 0.5f));
			}
			track.AddMidiNoteEvent(notes.Length, new MidiNoteMessage(0, (byte)up[0], Velocity(info.VolumeWholeNote), 0, 4 * info.WholeNoteMultiplyer));
			_player = new MusicPlayer { MusicSequence = sequence };
			_player.Start();
		}

		static byte Velocity(int volume) => (byte)(127 * volume / 100);

		public void EnsurePlayerStopped()
		{
			_player?.Stop();
			_player = null;
		}
	}
}
