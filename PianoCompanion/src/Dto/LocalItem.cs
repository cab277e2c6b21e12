/*
 * Gives every stored record type an auto-incremented integer primary key.
 */
using SQLite;

namespace PianoCompanion.Dto
{
    public class LocalItem
    {
            [PrimaryKey, AutoIncrement]
            public int? Id { get; set; }
    }

}
