/*
 * Non-nullable double converter that reads through the shared GetValue and writes a plain JSON
 * number.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringDoubleConverter
    {
        private class DoubleConverter : JsonConverter<double>
        {
            /// <summary>
            /// A null token or empty string becomes 0 through GetValueOrDefault.
            /// </summary>
            public override double Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) =>
                GetValue(ref reader).GetValueOrDefault();

            /// <summary>
            /// The number is written unquoted even when it was read from a quoted string.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options) => writer.WriteNumberValue(value);
        }
    }
}
