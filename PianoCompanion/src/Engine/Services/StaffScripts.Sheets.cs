/*
 * The scripts of the staff page: the notation libraries it loads, by name, and its own functions,
 * each read from a .js file of that name in the Staff folder beside the program; a library that
 * does not ship there is empty (the host has no web renderer).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PianoCompanion.Engine.Services
{
  public sealed partial class StaffScripts
  {
    static readonly string[] SheetNames = { "es6-promise", "source", "treble_font", "bass_font", "bravura_1.18", "jquery" };

    /// <summary>
    /// The folder the staff page's relative paths resolve against.
    /// </summary>
    public static string BasePath
    {
      get { return Path.Combine (AppContext.BaseDirectory, "Staff"); }
    }

    public Dictionary<string, object> SheetScripts { get; } = SheetNames.ToDictionary (name => name, name => (object)ReadScript (name));

    public string WebScripts { get; } = ReadScript ("web");

    /// <summary>
    /// The script that draws the notes which the given declaration lists.
    /// </summary>
    public string CreateNewScript (string declaration)
    {
      return declaration + " draw();";
    }

    static string ReadScript (string name)
    {
      var path = Path.Combine (BasePath, name + ".js");
      return File.Exists (path) ? File.ReadAllText (path) : "";
    }
  }
}
