/*
 * Non-nullable bool converter that reads through the shared GetValue parser and writes an unquoted
 * JSON true or false literal.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringBooleanConverter
    {
        private class BooleanConverter : JsonConverter<bool>
        {
            /// <summary>
            /// A null token or empty string gives a null result, which GetValueOrDefault turns into
            /// false.
            /// </summary>
            public override bool Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) =>
                GetValue(ref reader).GetValueOrDefault();

            public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options) => writer.WriteBooleanValue(value);
        }
    }
}
