// Stand-in for the LanriZa.HttpClient package: the options the app's callback adjusts.
using System.Text.Json;
using LanriZa.JsonConverters;

namespace LanriZa.HttpClient
{
    public class HttpClientServiceOptions
    {
        /// <summary>
        /// Case-insensitive names, and the LanriZa converters so that values sent as strings read as the app's types.
        /// </summary>
        public JsonSerializerOptions JsonOptions { get; } = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Converters =
            {
                new JsonStringBooleanConverter(),
                new JsonStringDateTimeConverter(),
                new JsonStringDoubleConverter(),
                new JsonStringGuidConverter(),
                new JsonStringIntConverter()
            }
        };
    }
}
