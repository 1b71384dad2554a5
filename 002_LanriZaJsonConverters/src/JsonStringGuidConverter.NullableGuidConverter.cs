/*
 * Nullable Guid converter: a null token or empty string reads as null, and writing emits a JSON
 * null or the Guid as a hyphenated string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringGuidConverter
    {
        private class NullableGuidConverter : JsonConverter<Guid?>
        {
            public override Guid? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => GetValue(ref reader);

            public override void Write(Utf8JsonWriter writer, Guid? value, JsonSerializerOptions options)
            {
                if (!value.HasValue)
                {
                    writer.WriteNullValue();
                    return;
                }

                // Because HasValue was checked above, ToString on the Guid? gives the same text as
                // the underlying Guid.
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
