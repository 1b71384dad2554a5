// Stand-in for the LanriZa.HttpClient package: the JSON HTTP client contract the app injects.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace LanriZa.HttpClient
{
    public interface IHttpClientService
    {
        /// <summary>
        /// GET with the request's members as the query string; default(T) when the status is not a success.
        /// </summary>
        Task<T> GetAsync<T>(Uri uri, object request = null);

        Task<HttpResponseMessage> GetAsync(Uri uri, object request = null);

        /// <summary>
        /// POST of the request as JSON; default(T) when the status is not a success.
        /// </summary>
        Task<T> PostAsync<T>(Uri uri, object request);

        Task<HttpResponseMessage> PostAsync(Uri uri, object request);

        Task<HttpResponseMessage> DeleteAsync(Uri uri);

        /// <summary>
        /// The body read as the given type; null when the status is not a success or the body is empty.
        /// </summary>
        Task<object> DeserializeResponseAsync(HttpResponseMessage response, Type type);
    }
}
