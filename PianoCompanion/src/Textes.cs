/*
 * Fixed English labels, some of which share one text (OctaveNumber and OctaveUp), plus small
 * extension helpers for formatting, null-guarded calls and iteration.
 */
using System;
using System.Collections.Generic;

namespace PianoCompanion
{
	/// <summary>The texts of the custom scale dialog and the practice settings.</summary>
	public static class Textes
	{
		public const string FilterRootSelectorElement = "Filter";
		public const string OctaveNumber = "Octave";
		public const string Category = "Name";
		public const string Tonality = "Tonality";
		public const string Type = "Type";
		public const string NotSpecified = "";
		public const string None = "None";
		public const string SuccessfullyAdded = "Successfully added";
		public const string SuccessfullyUpdated = "Successfully updated";
		public const string SuccessfullyRemoved = "Successfully removed";
		public const string Tempo = "Tempo";
		public const string OctaveUp = "Octave";
		public const string MeasureCount = "Measures";
		public const string WholeNoteMultiplier = "Whole note length";
		public const string WavPlayerSettings = "Volumes";
		public const string Scale = "Scale";
		public const string Whole_note = "Whole note";
		public const string Echo_oldnote = "Echo";
		public const string Metronome = "Metronome";
		public const string ChooseFingering = "Choose fingering";
		public const string Cancel = "Cancel";
		public const string Top10 = "Last scales";

		/// <summary>
		/// Shorthand for string.Format: "{0} of {1}".F(1, 2) gives "1 of 2". A placeholder with no
		/// matching argument throws FormatException.
		/// </summary>
		public static string F(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		public static void DoIfNotNull<T>(this T value, Action<T> action) where T : class
		{
			// The action runs only when the value is non-null; a null value is skipped silently.
			if (value != null)
				action(value);
		}

		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			// Enumerates the items once, in their own order, and calls the action on each; a null
			// sequence throws.
			foreach (var item in items)
				action(item);
		}
	}

	public static class Warning
	{
		public enum StringLength { Short, Long }
	}
}
