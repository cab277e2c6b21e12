/*
 * Enumerations shared by the chord and scale services: the seven modes, chord filter flags, scale
 * direction, the sections of chord lists, purchasable products, library item kinds and instrument
 * sounds.
 */
using System;

namespace PianoCompanion.Engine.Services
{
    public enum ModeType
    {
        Lydian = 0,
        Ionian = 1,
        Mixolydian = 2,
		Dorian = 3,
		Aeolian = 4,
		Phrygian = 5,
		Locrian = 6
    }
    
    /// <summary>
    /// Each single type is its own bit from 0x2 upward, so the services test (mode &amp; flag) !=
    /// 0. Triads and All are unions, and a filter of 0 matches no row.
    /// </summary>
    [Flags]
    public enum ChordsFilterMode
    {
        Major = 0x2,

        Minor = 0x4,

        Diminished = 0x8,
        Augmented = 0x10,

        Triads = Major | Minor | Diminished | Augmented,

        Sevenths = 0x20,

        Ninenths = 0x40,

        Elevenths = 0x80,

        Thirteenths = 0x100,

        All = Triads | Sevenths | Ninenths | Elevenths | Thirteenths
    }

    public enum ScaleCharacteristic
    {
        None,
        Descending,
    }

    public enum ChordsGroup
    {
        Principal,

        RelativeMinor,

        CommonChords,

        Triads,

        Sevenths,

        Ninths,

        Elevenths,

        Thirteenths,

        SecondaryDominant,

        SecondaryLeadingTone,
    }

	/// <summary>
	/// Values are explicit and start at 1, so the default 0 is none of these.
	/// </summary>
	public enum ProductType
	{
		ScalesPro = 1,
		ChordsPro  = 2,
		ProgressionsPro = 3,
		AllInOne = 4,
		BackgroundPlay = 5,
		TriadDictionary = 6,
	}

    public enum LibraryItemType
    {
        Default = 0,
        Chord = 1,
        Scale = 2,
    }

	/// <summary>
	/// The values have gaps, so they cannot serve as array indexes.
	/// </summary>
	public enum Instrument
	{
		Piano = 0,
		BrightPiano = 1,

		Vibraphone = 11,
		Marimba = 12,
		Xylophone = 13,

		SteelGuitar = 25,

		Cello = 42,

		SynthStrings = 50,
		SynthVoice = 54,
	}
}
