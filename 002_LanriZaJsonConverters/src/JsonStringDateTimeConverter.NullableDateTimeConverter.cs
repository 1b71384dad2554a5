/*
 * Nullable DateTime converter: a JSON null or empty string reads as null, and writing emits a JSON
 * null or the value as a round-trip "O" string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringDateTimeConverter
    {
        private class NullableDateTimeConverter : JsonConverter<DateTime?>
        {
            public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => GetValue(ref reader);

            public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
            {
                // Returning after the null literal keeps a second value from being written; .Value
                // below is reached only when a value is present.
                if (!value.HasValue)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteStringValue(value.Value.ToString("O"));
            }
        }
    }
}
