/*
 * Settings record that stores a database version number under the inherited key.
 */
using System;
using SQLite;

namespace PianoCompanion.Dto
{
    public sealed class LocalSettings : LocalItem
    {
        private const int CURRENT_DB_VERSION = 2;

        public int Version { private get; set; }
    }
}
