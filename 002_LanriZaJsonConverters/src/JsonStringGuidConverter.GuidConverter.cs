/*
 * Non-nullable Guid converter that reads through the shared GetValue and writes the Guid as a JSON
 * string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringGuidConverter
    {
        private class GuidConverter : JsonConverter<Guid>
        {
            /// <summary>
            /// Null or empty input becomes Guid.Empty through GetValueOrDefault.
            /// </summary>
            public override Guid Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => GetValue(ref reader).GetValueOrDefault();

            /// <summary>
            /// ToString() gives the hyphenated lowercase form of 32 hex digits.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, Guid value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString());
        }
    }
}
