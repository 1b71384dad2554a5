/*
 * Factory that lets bool and bool? properties accept JSON booleans, numbers or strings.
 * CreateConverter picks the plain or nullable nested converter, and both delegate reading to
 * GetValue, which maps the token and hands string text to ParseBoolean.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LanriZa.JsonConverters
{
    public partial class JsonStringBooleanConverter : JsonConverterFactory
    {
        public override bool CanConvert(System.Type typeToConvert) => typeToConvert == typeof(bool) || typeToConvert == typeof(bool?);

        public override JsonConverter CreateConverter(System.Type typeToConvert, JsonSerializerOptions options) =>
            typeToConvert == typeof(bool) ? new BooleanConverter() : (JsonConverter)new NullableBooleanConverter();

        private static bool? GetValue(ref Utf8JsonReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.Null:
                    return default;
                case JsonTokenType.True:
                    return true;
                case JsonTokenType.False:
                    return false;
                case JsonTokenType.Number:
                    // Only the integer 1 counts as true; 0, 2 or -1 give false, and a non-integer
                    // number such as 1.5 makes GetInt32 throw.
                    return reader.GetInt32() == 1;
                default:
                    // Remaining tokens are read as strings; null or empty text yields null, and
                    // any other text goes to ParseBoolean.
                    return string.IsNullOrEmpty(reader.GetString()) ? default : ParseBoolean(reader.GetString());
            }
        }

        private static bool? ParseBoolean(string value)
        {
            // Matching ignores case and surrounding whitespace, so " Yes " becomes "yes" and
            // yields true; any unlisted text, such as "no" or "maybe", yields false.
            switch (value?.ToLower().Trim())
            {
                case null:
                    return default;
                case "true":
                case "yes":
                case "y":
                case "1":
                case "t":
                    return true;
                default:
                    return false;
            }
        }
    }
}
