/*
 * Engine ISerializer built on ServiceStack.Text JSON. InitConfig changes process-wide JsConfig
 * settings, so they apply to every ServiceStack serialization in the app.
 */
using ServiceStack.Text;
namespace Zendelix.Services
{
    public sealed partial class ServiceStackSerializer : ISerializer
    {
        public string ToString(object value)
        {
            return JsonSerializer.SerializeToString(value);
        }

        public T FromString<T>(string value)
        {
            return JsonSerializer.DeserializeFromString<T>(value);
        }

        internal static void InitConfig(bool addDefaultXmlNamespace)
        {
            JsConfig.ExcludeTypeInfo = true;
            JsConfig.IncludeNullValues = true;
            // A Semitone is written as its letter index plus # or b: FSharp gives 3#, DFlat gives
            // 1b, and G (Natural) gives plain 4.
            JsConfig<Semitone>.SerializeFn = st =>
            {
                if (st.Accidental.HasValue == false)
                    return st.Value.ToString();

                if (st.Accidental == AccidentalType.Sharp)
                    return $"{st.Value}#";

                if (st.Accidental == AccidentalType.Flat)
                    return $"{st.Value}b";

                return st.Value.ToString();
            };
        }
    }
}
