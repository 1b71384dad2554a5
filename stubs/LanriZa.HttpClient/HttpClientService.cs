// Stand-in for the LanriZa.HttpClient package: real HTTP over System.Net.Http, bodies in System.Text.Json.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace LanriZa.HttpClient
{
    public class HttpClientService : IHttpClientService
    {
        private readonly System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();
        private readonly JsonSerializerOptions _jsonOptions;

        public HttpClientService(Action<HttpClientServiceOptions> configure)
        {
            var options = new HttpClientServiceOptions();
            configure?.Invoke(options);
            _jsonOptions = options.JsonOptions;
        }

        public async Task<T> GetAsync<T>(Uri uri, object request = null)
        {
            using var response = await GetAsync(uri, request).ConfigureAwait(false);
            return await DeserializeResponseAsync(response, typeof(T)).ConfigureAwait(false) is T result ? result : default;
        }

        public Task<HttpResponseMessage> GetAsync(Uri uri, object request = null)
        {
            return _httpClient.GetAsync(WithQuery(uri, request));
        }

        public async Task<T> PostAsync<T>(Uri uri, object request)
        {
            using var response = await PostAsync(uri, request).ConfigureAwait(false);
            return await DeserializeResponseAsync(response, typeof(T)).ConfigureAwait(false) is T result ? result : default;
        }

        public Task<HttpResponseMessage> PostAsync(Uri uri, object request)
        {
            var body = JsonSerializer.Serialize(request, _jsonOptions);
            return _httpClient.PostAsync(uri, new StringContent(body, Encoding.UTF8, "application/json"));
        }

        public Task<HttpResponseMessage> DeleteAsync(Uri uri)
        {
            return _httpClient.DeleteAsync(uri);
        }

        public async Task<object> DeserializeResponseAsync(HttpResponseMessage response, Type type)
        {
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(body) ? null : JsonSerializer.Deserialize(body, type, _jsonOptions);
        }

        /// <summary>
        /// Adds the request's members, written as JSON values with the same options (so dates, enums and
        /// names read as in a body), as name=value pairs: nulls left out, arrays repeated.
        /// </summary>
        private Uri WithQuery(Uri uri, object request)
        {
            if (request == null)
            {
                return uri;
            }
            var pairs = new List<string>();
            foreach (var member in JsonSerializer.SerializeToElement(request, _jsonOptions).EnumerateObject())
            {
                AddPairs(pairs, member.Name, member.Value);
            }
            if (pairs.Count == 0)
            {
                return uri;
            }
            var builder = new UriBuilder(uri);
            var query = builder.Query.TrimStart('?');
            builder.Query = (query.Length > 0 ? query + "&" : string.Empty) + string.Join("&", pairs);
            return builder.Uri;
        }

        private static void AddPairs(List<string> pairs, string name, JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return;
                case JsonValueKind.Array:
                    foreach (var item in value.EnumerateArray())
                    {
                        AddPairs(pairs, name, item);
                    }
                    return;
                case JsonValueKind.String:
                    pairs.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value.GetString()));
                    return;
                default:
                    pairs.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value.GetRawText()));
                    return;
            }
        }
    }
}
