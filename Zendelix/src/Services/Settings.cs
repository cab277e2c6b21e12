/*
 * Holds the app's options, each in its own private field. Every setter compares the incoming value
 * with its field and returns on a match, so assigning the same value again does nothing. All
 * options except IsFirstRun are set-only. IsFirstRun can be read from outside but only set inside
 * the class.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zendelix.Services
{
	public sealed class Settings
    {
		/// <summary>
		/// Leaves every field at its default.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public Settings()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public Settings(ILocalization localization)
		{
			// Only the localization is stored. With this constructor, _manager stays null and
			// every option keeps its default.
			_localization = localization;
		}

		/// <summary>
		/// defaultTrackPreviewMode falls back to Midi when the caller omits it.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public Settings(ISettingsManager manager, ILocalization localization, bool isTestDriven, TrackPreviewMode defaultTrackPreviewMode = TrackPreviewMode.Midi)
		{
		}

		/// <summary>
		/// It is protected in a sealed class, so only members of this class can call it.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected void OnGlobalChangesApplied (EventArgs e)
		{
		}

        public ChordEditorScheme ChordEditorScheme {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_chordEditorScheme == value)
					return;
				_chordEditorScheme = value;
			}
		}

        public int MetronomeLevel {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_metronomeLevel == value)
					return;
				_metronomeLevel = value;
			}
		}

        public bool MetronomeCountIn {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_metronomeCountIn == value)
					return;
				_metronomeCountIn = value;
			}
		}

        public bool MetronomeCountInSound {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_metronomeCountInSound == value)
					return;
				_metronomeCountInSound = value;
			}
		}

        public int MetronomeBell {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_metronomeBell == value)
					return;
				_metronomeBell = value;
			}
		}

        public int MetronomeTick {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_metronomeTick == value)
					return;
				_metronomeTick = value;
			}
		}

        public int SampleRate {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				// Plain int options accept any value, including 0 and negatives, because no range
				// is checked.
				if (_sampleRate == value)
					return;
				_sampleRate = value;
			}
		}

        public int BufferSize {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_bufferSize == value)
					return;
				_bufferSize = value;
			}
		}

        public int ReverbLevel {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_reverbLevel == value)
					return;
				_reverbLevel = value;
			}
		}

        public string Locale {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				// String == compares ordinally and case-sensitively. With "en" stored, setting
				// "EN" counts as a change, and null against null counts as a match.
				if (_locale == value)
					return;
                _locale = value;
            }
		}

        public Notation Notation {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_notation == value)
					return;
				_notation = value;
			}
		}

        /// <summary>
        /// Stores the scale-degree notation for this instance only. The static
        /// ScaleService.ScaleDegreeNotation, which clears the chord cache, is a separate setting.
        /// </summary>
        public ScaleDegreeNotation ScaleDegreeNotation {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_scaleDegreeNotation == value)
					return;
				_scaleDegreeNotation = value;
			}
		}

        public AccidentalType PreferableAccidental {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_preferableAccidental == value)
					return;
				_preferableAccidental = value;
			}
		}

        public bool StayAwake {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_stayAwake == value)
					return;
				_stayAwake = value;
			}
		}

        public bool IsFirstRun {
			get { return _isFirstRun; }
			// The setter is private, so only this class can change IsFirstRun.
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set {
				if (_isFirstRun == value)
					return;
				_isFirstRun = value;
			}
		}

		public ChordsMode ChordsMode {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_chordsMode == value)
					return;
				_chordsMode = value;
			}
		}

		public RelatedChordsMode RelatedChordsMode {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_relatedChordsMode == value)
					return;
				_relatedChordsMode = value;
			}
		}

		public AdProvider AdProvider {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_adProvider == value)
					return;
				_adProvider = value;
			}
		}

		public TrackPreviewMode TrackPreviewMode {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_trackPreviewMode == value)
					return;
				_trackPreviewMode = value;
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Save ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Load ()
		{
		}

		/// <summary>
		/// Until something assigns them, the fields hold their defaults: 0, false, null, or the
		/// enum's zero value. On a fresh instance, a setter given that default value returns
		/// without storing anything.
		/// </summary>
		ISettingsManager _manager;
		ILocalization _localization;
		bool _isTestDriven;
		ChordEditorScheme _chordEditorScheme;
		int _metronomeLevel;
		bool _metronomeCountIn;
		bool _metronomeCountInSound;
		int _metronomeBell;
		int _metronomeTick;
		int _sampleRate;
		int _bufferSize;
		int _reverbLevel;
		string _locale;
		Notation _notation;
		ScaleDegreeNotation _scaleDegreeNotation;
		AccidentalType _preferableAccidental;
		bool _stayAwake;
		bool _isFirstRun;
		ChordsMode _chordsMode;
		RelatedChordsMode _relatedChordsMode;
		AdProvider _adProvider;
		TrackPreviewMode _trackPreviewMode;
	}
}
