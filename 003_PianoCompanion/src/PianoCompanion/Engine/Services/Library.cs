using System;
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services
{
  public sealed class Library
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
      if (LibraryChanged != null) LibraryChanged (this, e);
    }

    #endregion

    #region Properties

    public string Name
    {
      set
      {
        _name = value;
      }
    }

    public List<LibraryItem> Items
    {
      set
      {
        _items = value;
      }
    }

    #endregion

    #region Ctor

    public Library (string name) { }

    #endregion

    #region Methods

    public void Add (LibraryItem item) { }

    public void UpdateItem (LibraryItem item, Chord chord) { }

    public void RemoveAt (int index) { }

    public void MoveUp (int index) { }

    public void MoveDown (int index) { }

    public void RemoveById (int id) { }

    #endregion
  }
}
