/*
 * Keeps a named, ordered list of library items and raises LibraryChanged to listeners. Adding and
 * removing an item call Changed after the list is updated. Moving an item shifts it one place by
 * swapping it with its neighbour.
 */
using System;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services
{
  public sealed partial class Library
  {
    #region Data

    private string _name;
    private List<LibraryItem> _items;

    #endregion

    #region Events

    public event EventHandler<EventArgs> LibraryChanged;

    #endregion

    #region Handlers

    protected void OnLibraryChanged (EventArgs e)
    {
      // Raises LibraryChanged with this library as the sender. With no subscribers, nothing
      // happens.
      if (LibraryChanged != null) LibraryChanged (this, e);
    }

    #endregion

    #region Properties

    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
      }
    }

    public List<LibraryItem> Items
    {
      get { return _items; }
      set
      {
        _items = value;
      }
    }

    #endregion

    #region Ctor

    public Library (string name) { _name = name; _items = new List<LibraryItem> (); }

    #endregion

    #region Methods

    public void Add (LibraryItem item) { _items.Add (item); Changed (); }

    public void UpdateItem (LibraryItem item, Chord chord) { Add (new LibraryItem (chord.Name, chord)); }

    /// <summary>
    /// List.RemoveAt throws ArgumentOutOfRangeException for an index outside the list, so Changed
    /// is not reached in that case.
    /// </summary>
    public void RemoveAt (int index) { _items.RemoveAt (index); Changed (); }

    /// <summary>
    /// Index 0 has no item above it, so it stays put. For example, MoveUp(2) swaps items 2 and 1.
    /// </summary>
    public void MoveUp (int index) { if (index > 0) Swap (index, index - 1); }

    /// <summary>
    /// The last index has no item below it. With 3 items, MoveDown(2) does nothing and MoveDown(0)
    /// swaps items 0 and 1.
    /// </summary>
    public void MoveDown (int index) { if (index < _items.Count - 1) Swap (index, index + 1); }

    public void RemoveById (int id) { }

    #endregion
  }
}
