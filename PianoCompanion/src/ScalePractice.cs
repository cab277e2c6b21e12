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

		/// <summary>
		/// The scale up and down once a measure, a beat a note at the tempo, in the octave; then its root as a whole note.
		/// The metronome (GM side stick) sounds each beat at its volume; glissando slides through the keys between consecutive notes.
		/// </summary>
		public void Play()
		{
			var info = Scale.Info;
			var up = Scale.GetScaleFormula(info.OctaveInc, info.OctaveInc);
			var notes = Enumerable.Repeat(up.Concat(up.Reverse().Skip(1).Take(up.Length - 2)), info.MeasureCount).SelectMany(n => n).ToArray();
			var track = Start(info.Tempo);
			for (int i = 0; i < notes.Length; i++)
			{
				track.AddMidiNoteEvent(i, new MidiNoteMessage(0, (byte)notes[i], Velocity(info.VolumeSynthesizer), 0, info.IsLegatoOn ? 1 : 0.5f));
				if (info.IsEchoOn)
					track.AddMidiNoteEvent(i + 0.5, new MidiNoteMessage(0, (byte)notes[i], Velocity(info.VolumeOneFromEcho), 0, 0.5f));
				int gap = info.IsGlissandoOn && i + 1 < notes.Length ? Math.Abs(notes[i + 1] - notes[i]) : 0;
				for (int k = 1; k < gap; k++)
					track.AddMidiNoteEvent(i + 0.5 + 0.5 * k / gap, new MidiNoteMessage(0, (byte)(notes[i] + k * Math.Sign(notes[i + 1] - notes[i])), Velocity(info.VolumeSynthesizer), 0, 0.5f / gap));
			}
			track.AddMidiNoteEvent(notes.Length, new MidiNoteMessage(0, (byte)up[0], Velocity(info.VolumeWholeNote), 0, 4 * info.WholeNoteMultiplyer));
			for (int beat = 0; info.VolumeMetronome > 0 && beat < notes.Length + 4 * info.WholeNoteMultiplyer; beat++)
				track.AddMidiNoteEvent(beat, new MidiNoteMessage(9, 37, Velocity(info.VolumeMetronome), 0, 0.25f));
			_player.Start();
		}

		/// <summary>The notes one after another, a beat each at the tempo.</summary>
		public void Play(int[] notes, int tempo)
		{
			var track = Start(tempo);
			for (int i = 0; i < notes.Length; i++)
				track.AddMidiNoteEvent(i, new MidiNoteMessage(0, (byte)notes[i], 100, 0, 1));
			_player.Start();
		}

		/// <summary>Stops what plays and readies a player on a new sequence at the tempo; the notes go on the track returned.</summary>
		MusicTrack Start(int tempo)
		{
			EnsurePlayerStopped();
			var sequence = new MusicSequence();
			sequence.GetTempoTrack().AddNewExtendedTempoEvent(0, Math.Max(1, tempo));
			_player = new MusicPlayer { MusicSequence = sequence };
			return sequence.CreateTrack();
		}

		static byte Velocity(int volume) => (byte)(127 * volume / 100);

		public void EnsurePlayerStopped()
		{
			_player?.Stop();
			_player = null;
		}
	}
}
