/*
 * A thin wrapper over ServiceStack.Text's JsonSerializer that storage uses to keep intervals and
 * string arrays as text.
 */
using ServiceStack.Text;

namespace PianoCompanion.Engine.Services
{
    public static class JSONService
    {
        public static string Serialize<T> (T value)
        {
            return JsonSerializer.SerializeToString (value);
        }

        public static T Deserialize<T> (string json)
        {
            return JsonSerializer.DeserializeFromString<T> (json);
        }
    }
}
