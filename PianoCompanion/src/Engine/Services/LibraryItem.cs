/*
 * Holds one library entry, built either from a chord or from a scale. It keeps a display name and
 * a Type that records which of the two the entry carries.
 */
using System;

using Zendelix.Services;

namespace PianoCompanion.Engine.Services
{
  public sealed class LibraryItem
  {
    #region Data

    string _name;

    int _id;
    int? _parentId;
    int _inversion;
    int[] _formula;
    int _root;

    LibraryItemType _type;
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

    public int Id
    {
      get { return _id; }
      set
      {
        _id = value;
      }
    }

    public int? ParentId
    {
      set
      {
        _parentId = value;
      }
    }

    public int Inversion
    {
      set
      {
        _inversion = value;
      }
    }

    public int[] Formula
    {
      set
      {
        _formula = value;
      }
    }

    public int Root
    {
      get { return _root; }
    }

    public Semitone Semitone
    {
      set
      {
      }
    }

    /// <summary>
    /// Only the chord constructor sets Chord and only the scale constructor sets Scale, so an item
    /// holds one of them and the other stays null.
    /// </summary>
    public Chord Chord { get; }

    public bool MultiLineValue { get; set; }

    public Scale Scale { get; }

    public LibraryItemType Type
    {
      get { return _type; }
      set
      {
        _type = value;
      }
    }

    #endregion

    #region Ctor

    public LibraryItem (string name, Chord chord)
    {
      // A null name falls back to the chord's name. If the chord is also null, the name stays null
      // instead of throwing.
      _name = name ?? chord?.Name;
      Chord = chord;
      _type = LibraryItemType.Chord;
    }

    public LibraryItem (Scale scale)
    {
      Scale = scale;
      // The scale's name is read directly, so a null scale throws NullReferenceException here.
      _name = scale.Name;
      _type = LibraryItemType.Scale;
    }

    #endregion
  }
}
