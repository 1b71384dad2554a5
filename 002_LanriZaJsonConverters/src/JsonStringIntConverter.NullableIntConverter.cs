/*
 * Nullable int converter: null or empty input reads as null, and writing emits a JSON null or an
 * unquoted number.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringIntConverter
    {
        private class NullableIntConverter : JsonConverter<int?>
        {
            public override int? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) => GetValue(ref reader);

            public override void Write(Utf8JsonWriter writer, int? value, JsonSerializerOptions options)
            {
                // Returning after the null literal keeps a second value from being written; past
                // this point the 0 fallback cannot apply.
                if (!value.HasValue)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteNumberValue(value ?? 0);
            }
        }
    }
}
