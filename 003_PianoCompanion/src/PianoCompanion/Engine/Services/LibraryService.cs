using System.Collections.Generic;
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

    public void Load ()
    {
    }

    public void Save ()
    {
    }

    #endregion
  }
}
