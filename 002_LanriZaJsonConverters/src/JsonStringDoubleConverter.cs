/*
 * Factory that lets double and double? accept JSON numbers or numeric strings. It chooses the
 * plain or nullable nested converter, and both parse through GetValue.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringDoubleConverter : JsonConverterFactory
    {
        public override bool CanConvert(System.Type typeToConvert) => typeToConvert == typeof(double) || typeToConvert == typeof(double?);

        public override JsonConverter CreateConverter(System.Type typeToConvert, JsonSerializerOptions options) =>
            typeToConvert == typeof(double) ? new DoubleConverter() : (JsonConverter)new NullableDoubleConverter();

        private static double? GetValue(ref Utf8JsonReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.Number:
                    // A numeric token is read directly, so 2 and 2.5 come back as doubles without
                    // any string handling.
                    return reader.GetDouble();
                case JsonTokenType.Null:
                    return default;
                default:
                    // Quoted text is parsed with the invariant culture, so "1.5" gives 1.5
                    // whatever the machine's locale; non-numeric text makes double.Parse throw.
                    return string.IsNullOrEmpty(reader.GetString()) ? null : double.Parse(reader.GetString(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
