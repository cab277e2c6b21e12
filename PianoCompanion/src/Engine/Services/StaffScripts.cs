/*
 * Keeps the chord service, scale service and serializer passed to its constructor. It also defines
 * ScaleDto, a holder for scale data whose properties are mostly write-only.
 */
using Zendelix.Services;


namespace PianoCompanion.Engine.Services
{
  public sealed partial class StaffScripts
  {
    #region Data

    private ChordService _chordService;
    private ScaleService _scaleService;
    private ISerializer _serializer;

    #endregion

    #region Ctor

    public StaffScripts (ChordService chordService, ScaleService scaleService, ISerializer serializer)
    {
      _chordService = chordService;
      _scaleService = scaleService;
      _serializer = serializer;
    }

    #endregion

    #region Methods

    public sealed class ScaleDto
    {
      private int[] _accidentalPositions;
      private int[] _formula;
      private AccidentalType _containsOnly;
      private int[] _notes;

      public int[] AccidentalPositions { set { _accidentalPositions = value; } }
      public int[] Formula { set { _formula = value; } }
      public AccidentalType ContainsOnly { set { _containsOnly = value; } }
      /// <summary>
      /// FormattedWithNote can be read only inside ScaleDto. The other properties are write-only
      /// and store straight into private fields.
      /// </summary>
      public Semitone FormattedWithNote { private get; set; }
      public int[] Notes { set { _notes = value; } }
    }
    #endregion
  }
}
