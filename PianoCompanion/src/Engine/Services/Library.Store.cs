/*
 * Gives static access to the user's libraries through one cached LibraryService. The service is
 * created and loaded again whenever its path no longer matches LibraryService.FilePath.
 * Per-library edits raise the changed event and then save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PianoCompanion.Engine.Services
{
  /// <summary>The user's libraries, kept by LibraryService in the data folder.</summary>
  public sealed partial class Library
  {
    static LibraryService _service;

    public static List<Library> Libraries => Service.Libraries;

    public static List<Library> Visible => Libraries.Where (l => !l.IsCustom || l.IsFavorites || l.IsRecords).ToList ();

    static LibraryService Service
    {
      get
      {
        // A reload replaces the whole in-memory list, so lists read before a path change belong to
        // the old service.
        if (_service == null || _service.Path != LibraryService.FilePath) { _service = new LibraryService (null, null); _service.Load (); }
        return _service;
      }
    }

    public static void Save () => Service.Save ();

    public bool IsCustom => true;
    public bool IsFavorites => false;
    public bool IsRecords => false;
    public string Title => _name;

    /// <summary>
    /// This does not save; Save writes the list.
    /// </summary>
    public void Delete () => Libraries.Remove (this);
    public void RemoveChords () => RemoveAll (LibraryItemType.Chord);
    public void RemoveChordProgressions () => RemoveAll (LibraryItemType.Default);
    public void RemoveScales () => RemoveAll (LibraryItemType.Scale);

    /// <summary>
    /// Removes every item of the given type, then notifies and saves through Changed.
    /// </summary>
    void RemoveAll (LibraryItemType type) { _items.RemoveAll (i => i.Type == type); Changed (); }

    void Swap (int a, int b) { var t = _items [a]; _items [a] = _items [b]; _items [b] = t; Changed (); }

    /// <summary>
    /// Saves through _service directly, so nothing is written until Service has been read at least
    /// once.
    /// </summary>
    void Changed () { OnLibraryChanged (EventArgs.Empty); if (_service != null) _service.Save (); }
  }
}
