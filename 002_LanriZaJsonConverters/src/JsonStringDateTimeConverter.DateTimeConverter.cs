/*
 * Non-nullable DateTime converter that parses through the shared GetValue and writes round-trip
 * strings.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringDateTimeConverter
    {
        private class DateTimeConverter : JsonConverter<DateTime>
        {
            /// <summary>
            /// Null or empty input becomes DateTime.MinValue through GetValueOrDefault.
            /// </summary>
            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                GetValue(ref reader).GetValueOrDefault();

            /// <summary>
            /// The round-trip "O" format carries fractional seconds and a Z or offset suffix,
            /// matching the RoundtripKind parse on read.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString("O"));
        }
    }
}
