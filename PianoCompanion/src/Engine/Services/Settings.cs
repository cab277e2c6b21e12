/*
 * Holds the app's purchase flags and display preferences in memory, plus a few values read and
 * written through the settings manager as strings. Most preferences are write-only properties over
 * private fields; the class itself reads back only the three pro flags, through AllInOne,
 * HasChordsPro and HasScalesPro, and IsStrictSearch. LastRootSemitoneForChords,
 * LastRootSemitoneForScales and ChordsFilterMode go straight to the manager on each get and set,
 * so they depend on the manager passed to the constructor.
 */
using System;
using System.Xml.Serialization;

using PianoCompanion.Engine.Services;
using Zendelix;
using Zendelix.Helper;
using Zendelix.Services;

namespace PianoCompanion.Engine.Services
{
  /// <summary>
  /// Главные настройки
  /// </summary>
  public sealed class Settings
  {
    #region Data

    static bool _isLite = false;
    private ISettingsManager _manager;
    private ILocalization _localization;
    private bool _isTestDriven;

    /// <summary>
    /// Purchase flags: AllInOne, which RateManager uses to drop the Full Version cell, needs all
    /// three.
    /// </summary>
    private bool _chordsPro;
    private bool _scalesPro;
    private bool _progressionsPro;
    private bool _hasBackgroundPlay;
    private bool _show9th;
    private bool _show11th;
    private bool _show13th;
    private bool _dontPlayChords;
    private bool _midiOutput;
    private bool _suppressSound;
    private bool _dontPlayScales;
    private bool _showOnlyPopularScales;
    private string _defaultEmail;
    private bool _preferSharps;
    private bool _isFirstRun;
    private bool _isStrictSearch;
    private bool _isSimplifiedDegrees;
    private bool _reverseModeWithoutInversions;
    private bool _isAcademicMode;
    private bool _rootAutoShown;
    private bool _playChordArpeggio;
    private int? _previewOctave;
    private string _deviceId;
    private int _chordLookupScaleId;
    private bool _overwriteCurrentProgression;
    private int? _arpeggioTempo;
    private Instrument _instrument;
    private int _sarPosition;
    private bool _showFavouriteScales;
    private string _locale;
    private Notation _notation;
    private ParallelNotation _paralelNotation;
    private bool _stayAwake;
    #endregion

    #region Properties

    /// <summary>
    /// Returns false in every case.
    /// </summary>
    public static bool IsLite
    {
      get
      {
        return false;
      }
    }

    public static bool IsTestDriven
    {
      set { }
    }

    #endregion

    #region Handlers

    protected void OnGlobalChangesApplied (EventArgs e)
    {
    }

    #endregion

    #region Properties

    public bool ChordsPro { set { _chordsPro = value; } }
    public bool ScalesPro { set { _scalesPro = value; } }
    public bool ProgressionsPro { set { _progressionsPro = value; } }

    internal bool AllInOne
    {
      get { return _chordsPro && _scalesPro && _progressionsPro; }
    }

    public void SetProductByType (ProductType type)
    {
      // One product per call, each call clearing the other flags it sets: ChordsPro makes chords
      // true and scales and background play false. ProgressionsPro is left as it was, and since
      // chords and scales can't both come out true, AllInOne is false right after this call.
      ChordsPro = type == ProductType.ChordsPro;
      ScalesPro = type == ProductType.ScalesPro;
      HasBackgroundPlay = type == ProductType.BackgroundPlay;
    }

    public bool HasBackgroundPlay { set { _hasBackgroundPlay = value; } }

    /// <summary>
    /// ScaleService reads Identity from here to decide whether fingerings can be uploaded and which
    /// fetched one is the user's.
    /// </summary>
    public Zendelix.Engine.Profile UserProfile { get; set; }

    public bool Show9th { set { _show9th = value; } }
    public bool Show11th { set { _show11th = value; } }
    public bool Show13th { set { _show13th = value; } }

    /// <summary>
    /// Премиум: Не играть аккорды автоматически
    /// </summary>
    public bool DontPlayChords { set { _dontPlayChords = value; } }

    public bool MidiOutput { set { _midiOutput = value; } }

    public bool SuppressSound { set { _suppressSound = value; } }

    /// <summary>
    /// Премиум: Не играть шкалы автоматически
    /// </summary>
    public bool DontPlayScales { set { _dontPlayScales = value; } }

    public bool ShowOnlyPopularScales { set { _showOnlyPopularScales = value; } }

    public string DefaultEmail
    {
      set
      {
        _defaultEmail = value;
      }
    }

    public bool PreferSharps { set { _preferSharps = value; } }

    private bool IsFirstRun
    {
      set { _isFirstRun = value; }
    }

    public bool IsStrictSearch { get { return _isStrictSearch; } set { _isStrictSearch = value; } }

    public bool IsSimplifiedDegrees { set { _isSimplifiedDegrees = value; } }

    public bool ReverseModeWithoutInversions { set { _reverseModeWithoutInversions = value; } }

    public bool IsAcademicMode { set { _isAcademicMode = value; } }

    public Semitone LastRootSemitoneForChords
    {
      // Stored as the semitone's int in text; with nothing stored it reads "0" and returns the
      // semitone for 0, and stored text that is not a number makes int.Parse throw.
      get { return (Semitone)int.Parse (_manager.GetString ("LastRootSemitoneForChords", "0")); }
      set
      {
        _manager.SetString ("LastRootSemitoneForChords", ((int)value).ToString ());
      }
    }

    public int ChordsFilterMode
    {
      // Inside this class the name ChordsFilterMode means this property, so the enum is written
      // with its namespace; the default is All's numeric value.
      get { return int.Parse (_manager.GetString ("ChordsFilterMode", ((int)PianoCompanion.Engine.Services.ChordsFilterMode.All).ToString ())); }
      set { _manager.SetString ("ChordsFilterMode", value.ToString ()); }
    }

    /// <summary>
    /// Read-only views of two purchase flags for code in the same assembly.
    /// </summary>
    internal bool HasChordsPro { get { return _chordsPro; } }
    internal bool HasScalesPro { get { return _scalesPro; } }

    public Semitone LastRootSemitoneForScales
    {
      // Same string scheme as LastRootSemitoneForChords under its own key, so chords and scales
      // keep separate roots.
      get { return (Semitone)int.Parse (_manager.GetString ("LastRootSemitoneForScales", "0")); }
      set
      {
        _manager.SetString ("LastRootSemitoneForScales", ((int)value).ToString ());
      }
    }

    public bool RootAutoShown { set { _rootAutoShown = value; } }

    public bool PlayChordArpeggio { set { _playChordArpeggio = value; } }

    public int? PreviewOctave { set { _previewOctave = value; } }

    public string DeviceId { set { _deviceId = value; } }

    public int ChordLookupScaleId { set { _chordLookupScaleId = value; } }

    /// <summary>
    /// Заменять текущую прогрессию при сохранении с любым именем?
    /// </summary>
    public bool OverwriteCurrentProgression { set { _overwriteCurrentProgression = value; } }

    public int? ArpeggioTempo { set { _arpeggioTempo = value; } }

    public Instrument Instrument { set { _instrument = value; } }

    /// <summary>
    /// Предпочтительный аксидент (IS или FIS)
    /// </summary>
    public AccidentalType PreferableAccidental { get { return AccidentalType.Sharp; } }

    /// <summary>
    /// Отступ от начала SAR
    /// </summary>
    public int SarPosition
    {
      set
      {
        _sarPosition = value;
      }
    }

    public bool ShowFavouriteScales { set { _showFavouriteScales = value; } }

    /// <summary>
    /// ScaleService saves favourites through this property and reads them back by the key of the
    /// same name.
    /// </summary>
    public System.Collections.Generic.List<int> UserFavouriteScalesIds { get; set; }

    public string Locale
    {
      set { _locale = value; }
    }

    public Notation Notation { set { _notation = value; } }
    public ParallelNotation ParallelNotation { set { _paralelNotation = value; } }
    public bool StayAwake { set { _stayAwake = value; } }
    #endregion

    #region Constructors

    /// <summary>
    /// Builds its own settings manager and localization and marks the instance test-driven.
    /// </summary>
    public Settings ()
      : this (new SettingsManager (), new Localization (), true)
    {
    }

    public Settings (ILocalization localization)
      : this (new SettingsManager (), localization, true)
    { }

    /// <summary>
    /// The manager given here backs the persisted properties; a null one makes their get and set
    /// throw.
    /// </summary>
    public Settings (ISettingsManager manager, ILocalization localization, bool isTestDriven)
    {
      _manager = manager;
      _localization = localization;
      _isTestDriven = isTestDriven;
    }

    #endregion

    #region Methods

    public void Save ()
    {
    }

    public void Load ()
    {
    }

    #endregion
  }
}
