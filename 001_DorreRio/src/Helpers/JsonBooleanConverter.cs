using System;
using Newtonsoft.Json;

namespace DorreRio.Helpers
{
    /// <summary>
    /// Reads booleans the server sends as text or numbers ("true", "yes", "y", "t", "1", 1); any
    /// other value reads as false, and a missing value as false.
    /// </summary>
    public class JsonBooleanConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(bool);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            Read(reader) ?? false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value);

        internal static bool? Read(JsonReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return null;
                case JsonToken.Boolean:
                    return (bool)reader.Value;
                case JsonToken.Integer:
                    return Convert.ToInt64(reader.Value) == 1;
                default:
                    var text = reader.Value?.ToString().Trim().ToLowerInvariant();
                    if (string.IsNullOrEmpty(text))
                    {
                        return null;
                    }
                    return text == "true" || text == "yes" || text == "y" || text == "t" || text == "1";
            }
        }
    }

    /// <summary>
    /// As JsonBooleanConverter, keeping a missing or empty value as null.
    /// </summary>
    public class JsonNullableBooleanConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(bool?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            JsonBooleanConverter.Read(reader);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value);
    }
}
