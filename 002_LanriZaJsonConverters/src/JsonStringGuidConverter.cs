/*
 * Factory for Guid and Guid? that returns the plain or nullable nested converter. Both rely on
 * GetValue, which accepts only string or null tokens.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringGuidConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert) => typeToConvert == typeof(Guid) || typeToConvert == typeof(Guid?);

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
            typeToConvert == typeof(Guid) ? new GuidConverter() : (JsonConverter)new NullableGuidConverter();

        /// <summary>
        /// Text the Guid constructor does not accept throws, and a non-string token such as a
        /// number makes GetString throw.
        /// </summary>
        private static Guid? GetValue(ref Utf8JsonReader reader) => reader.TokenType == JsonTokenType.Null
            ? null
            : string.IsNullOrEmpty(reader.GetString())
                ? null
                : new Guid(reader.GetString());
    }
}
