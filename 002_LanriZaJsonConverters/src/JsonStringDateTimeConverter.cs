/*
 * Factory for DateTime and DateTime? that chooses the plain or nullable nested converter. Both
 * read through GetValue, which accepts only string or null tokens.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringDateTimeConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert) => typeToConvert == typeof(DateTime) || typeToConvert == typeof(DateTime?);

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
            typeToConvert == typeof(DateTime) ? new DateTimeConverter() : (JsonConverter)new NullableDateTimeConverter();

        /// <summary>
        /// RoundtripKind keeps a Z suffix as a Utc value and no suffix as Unspecified; the null
        /// provider means the current culture applies, and a non-string token makes GetString
        /// throw.
        /// </summary>
        private static DateTime? GetValue(ref Utf8JsonReader reader) => reader.TokenType == JsonTokenType.Null
            ? null
            : string.IsNullOrEmpty(reader.GetString())
                ? null
                : DateTime.Parse(reader.GetString(), null, DateTimeStyles.RoundtripKind);
    }
}
