using System;

using PianoCompanion.Engine.Sequencer;


namespace PianoCompanion.Engine.Services
{
  public abstract class Player
  {
    #region Events

    /// <summary>
    /// Проигрывание завершено
    /// </summary>
    public event EventHandler<EventArgs> Stopped;

    /// <summary>
    /// Проигрывание началось
    /// </summary>
    public event EventHandler<EventArgs> Playing;

    public event EventHandler<TrackItemChangedEventArgs> TrackItemChanged;

    #endregion

    #region Handlers

    protected void OnStopped (EventArgs e)
    {
      if (Stopped != null) Stopped (this, e);
    }

    protected void OnPlaying (EventArgs e)
    {
      if (Playing != null) Playing (this, e);
    }

    public void OnTrackItemChanged (TrackItemChangedEventArgs e)
    {
      if (TrackItemChanged != null)
        TrackItemChanged (this, e);
    }

    #endregion

    #region Public
    
    /// <summary>
    /// Проиграть аккорд по переданной формуле
    /// </summary>
    /// <param name="formula">Формула аккорда</param>
    /// <param name="octave">Октава</param>
    public abstract void PlayChordForFormula (int[] formula, int octave = 4);

    public abstract void PlayTrack (PianoCompanion.Engine.Sequencer.Track track, double tempo);

    /// <summary>
    /// Проиграть арпеджио по переданной формуле
    /// </summary>
    public abstract void PlayArpeggio (int[] formula, int? tempo = null, int octave = 4);

    /// <summary>
    /// Установить инструмент
    /// </summary>
    public abstract void SetInstrument (byte instrument);

    /// <summary>
    /// Начать проигрывание
    /// </summary>
    public void PlayTrackItem (PianoCompanion.Engine.Sequencer.TrackItem item)
    {
      PlayChordForFormula (NotesOf (item));
    }

    /// <summary>
    /// What the play panel sets for tracks: the octave they play in (an item's own octave, 4 unless
    /// its scale dialog set another, moves it from there), the notes of each item one after
    /// another, and starting again at the end.
    /// </summary>
    public int Octave { get; set; } = 4;

    public bool Arpeggio { get; set; }

    public bool Loop { get; set; }

    /// <summary>The item's notes as MIDI note numbers, rising from its root in the player's octave moved by the item's (C4 = 60); a reversed scale item's fall.</summary>
    public int[] NotesOf (PianoCompanion.Engine.Sequencer.TrackItem item)
    {
      var notes = item.Chord?.Chord?.GetFormulaUsingOctave (Octave + item.Octave - 4) ?? new int[0];
      if (item is TrackItemScale scale && scale.Reverse)
        Array.Reverse (notes);
      return notes;
    }

    public abstract void NoteOn (Int32 pitch, Int32 velocity);

    /// <summary>
    /// A raw channel message: note-on (0x9n with a velocity) goes to NoteOn, note-off (0x8n, or
    /// 0x9n with velocity 0) to NoteOff; other messages are dropped.
    /// </summary>
    public void SendMidiMessage (byte status, byte data1, byte data2)
    {
      int command = status & 0xF0;
      if (command == 0x90 && data2 > 0)
        NoteOn (data1, data2);
      else if (command == 0x80 || command == 0x90)
        NoteOff (data1);
    }

    public abstract void NoteOff (int pitch);

    public abstract void Stop ();

    #endregion

    #region Public interface

    public abstract void Init ();

    /// <summary>
    /// Остановить движок рендеринга синтезатора.
    /// </summary>
    public abstract void StopEngine ();

    #endregion


  }
}
