/*
 * Loads and saves the chord libraries as JSON in the user's Documents folder. Each library is
 * stored as a dictionary with a one-element Name array and a Chords array of strings. Load sets
 * both Path and the list, so it must run before Save or before Libraries is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Zendelix.Services;

namespace PianoCompanion.Engine.Services
{
  public sealed class LibraryService
  {
    #region Data

    List<Library> _libraries;

    private ISettingsManager _manager;
    private ILocalization _localization;
    #endregion

    #region Properties

    public List<Library> Libraries
    {
      get { return _libraries; }
    }

    #endregion

    #region Ctor

    public LibraryService (ISettingsManager manager, ILocalization localization)
    {
      _manager = manager;
      _localization = localization;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Recomputed on every read from the current user's Documents folder.
    /// </summary>
    public static string FilePath => System.IO.Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments), "libraries.json");

    public string Path { get; private set; }

    public void Load ()
    {
      Path = FilePath;
      // With no file present the array is empty, so Libraries ends up as an empty list. An entry
      // lacking the Name or Chords key makes the indexer throw KeyNotFoundException.
      var stored = System.IO.File.Exists (Path) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>[]> (System.IO.File.ReadAllText (Path)) : new Dictionary<string, string[]>[0];
      _libraries = new List<Library> ();
      foreach (var entry in stored) {
        var library = new Library (entry ["Name"] [0]);
        // A string starting with '{' is a whole serialized custom chord; any other string is a
        // catalogue key wrapped in a new Chord. The null name makes each item take its chord's
        // name.
        foreach (var key in entry ["Chords"])
          library.Items.Add (new LibraryItem (null, key.StartsWith ("{") ? JSONService.Deserialize<Chord> (key) : new Chord { Key = key }));
        _libraries.Add (library);
      }
    }

    /// <summary>Keeps each library's chords: a catalogue chord by its key, a custom one whole (its name too).</summary>
    public void Save ()
    {
      // Items without a chord, such as scale items, are left out, so a saved and reloaded library
      // holds only its chords.
      var stored = _libraries.Select (l => new Dictionary<string, string[]> { ["Name"] = new[] { l.Name }, ["Chords"] = l.Items.Where (i => i.Chord != null).Select (i => i.Chord.IsCustom ? JSONService.Serialize (i.Chord) : i.Chord.Key).ToArray () });
      System.IO.File.WriteAllText (Path, System.Text.Json.JsonSerializer.Serialize (stored));
    }

    #endregion
  }
}
