/*
 * Opens a SQLite database file in the user's documents folder when constructed and keeps one
 * connection for all its queries. The constructor stores the serializer, then Init opens the file
 * and creates the chord, recent chord, scale, settings and key-value tables. HasChords and
 * HasScales count rows on that connection, and Dispose closes it.
 */
using Zendelix.Services;
using System;
using System.IO;

using SQLite;
using PianoCompanion.Dto;
using PianoCompanion.Engine.Sequencer;

namespace PianoCompanion.Engine.Services
{
    public sealed partial class LocalStorage : ILocalStorage, IDisposable
    {
        SQLiteConnection _conn;
		ISerializer _serializer;

        public LocalStorage(ISerializer serializer)
        {
            _serializer = serializer;
            Init();
        }

        public bool HasChords
        {
            get
            {
                // Count() on a sqlite-net table query runs a COUNT in SQLite instead of loading
                // the rows.
                return _conn.Table<LocalChord>().Count() > 0;
            }
        }

        public bool HasScales
        {
            get
            {
                return _conn.Table<LocalScale>().Count() > 0;
            }
        }
        
        void Init()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
			// FullMutex opens the connection in serialized mode so it can be shared across
			// threads; the final true is sqlite-net's storeDateTimeAsTicks.
			_conn = new SQLiteConnection(System.IO.Path.Combine(folder, "pianocompanion.sqlite"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true);
			// CreateTable creates a missing table and adds missing columns to an existing one, so
			// it runs on every start.
			_conn.CreateTable<LocalChord>();
			_conn.CreateTable<LocalRecentChord>();
			_conn.CreateTable<LocalScale>();
			_conn.CreateTable<LocalSettings>();
			_conn.CreateTable<LocalKeyValue>();
        }

        /// <summary>
        /// Opens the same file without FullMutex and creates no tables.
        /// </summary>
        void InitVersion()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			_conn = new SQLiteConnection(Path.Combine(folder, "pianocompanion.sqlite"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            _conn.Dispose();
        }

        #endregion
	}
}
