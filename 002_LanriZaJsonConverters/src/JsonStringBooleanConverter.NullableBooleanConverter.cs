/*
 * Nullable bool converter: reading passes the shared GetValue result straight through, so a JSON
 * null or empty string stays null instead of becoming false.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringBooleanConverter
    {
        private class NullableBooleanConverter : JsonConverter<bool?>
        {
            public override bool? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) => GetValue(ref reader);

            public override void Write(Utf8JsonWriter writer, bool? value, JsonSerializerOptions options)
            {
                // A missing value is written as JSON null; the boolean write below is reached only
                // when a value is present, so its false fallback cannot apply.
                if (!value.HasValue)
                {
                    writer.WriteNullValue();
                    return;
                }

                writer.WriteBooleanValue(value ?? false);
            }
        }
    }
}
