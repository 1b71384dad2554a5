/*
 * Sends JSON requests to the app's API and turns the responses into typed objects, building URIs
 * through the session service resolved from AppContainer. GET failures are rethrown as
 * HttpRequestException, with the response body text as the message. POST and upload failures are
 * reported to App Center Crashes and come back as a failed status or false. POSTs and uploads also
 * record request and response sizes through BandwidthServices. The typed post helpers return a
 * tuple of the success flag and the parsed result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Extensions;
using DorreRio.Helpers;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace DorreRio.Services
{
    public class RestClient
    {
        /// <summary>
        /// Shared by the GET and POST calls of this instance; UploadFile creates its own client
        /// instead.
        /// </summary>
        private readonly HttpClient client;
        private readonly JsonSerializerSettings jsonSettings;
        private readonly ISessionService _sessionService;

        /// <summary>
        /// When no timeout is given, it defaults to five minutes.
        /// </summary>
        public RestClient(TimeSpan? timeout = null)
        {
            _sessionService = AppContainer.Resolve<ISessionService>();

            client = new HttpClient { Timeout = timeout ?? TimeSpan.FromMinutes(5) };
            // These settings, including the fixed date format and the two boolean converters, are
            // used when serialising posts and parsing post responses.
            jsonSettings = new JsonSerializerSettings
            {
                DateFormatString = "yyyy-MM-dd HH:mm:ss"
            };
            jsonSettings.Converters.Add(new JsonBooleanConverter());
            jsonSettings.Converters.Add(new JsonNullableBooleanConverter());
        }

        public async Task<TReturn> GetAsync<TReturn>(string path, CancellationToken ct = default)
        {
            var responseJSON = string.Empty;

            try
            {
                var uri = _sessionService.GetApiUri(path);

                var response = await client.GetAsync(uri, ct).ConfigureAwait(false);
                // The body is read whatever the status code, and is parsed only on success.
                responseJSON = await response.Content.ReadAsStringAsync();
                response.EnsureSuccessStatusCode();
                // Parses with Json.NET defaults, not jsonSettings, so the date format and boolean
                // converters do not apply to GET responses.
                return JsonConvert.DeserializeObject<TReturn>(responseJSON);
            }
            catch (Exception e)
            {
                // Every failure is wrapped here, including a non-success status, a network error,
                // cancellation through ct or bad JSON. The message is whatever body text was read,
                // passed through Truncate(50), and the original exception becomes the inner one.
                throw new HttpRequestException(responseJSON.Truncate(50), e);
            }
        }

        private async Task<HttpResponseMessage> _PostAsync<T>(T obj, string path, bool isNewApi = false)
        {
            try
            {
                var uri = _sessionService.GetApiUri(path);

              

                // Any path containing "trade" goes to the VNext API even when isNewApi is false.
                // string.Contains matches case-sensitively, so "Trade" would not switch.
                if (path.Contains("trade") || isNewApi == true)
                {
                    uri = _sessionService.GetApiVNextUri(path);
                }
                var json = JsonConvert.SerializeObject(obj, jsonSettings);
                HttpContent content = new StringContent(json);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var response = await client.PostAsync(uri, content).ConfigureAwait(true);
                // Logs the path together with the response and request content lengths as strings;
                // a null ContentLength becomes an empty string.
                new BandwidthServices().AddAsync(path, response.Content.Headers.ContentLength.ToString(), content.Headers.ContentLength.ToString());
                // Only the request content is disposed here. The response goes back to the caller,
                // whose body is read later.
                content.Dispose();
                return response;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    {"Api Path",path},
                    {"Full Api Path", _sessionService.GetApiUri(path).ToString()},
                    {"User", _sessionService.CurrentUser?.EmailAddress ?? "Unknown"}
                };
               
                Crashes.TrackError(e, properties);

            }

            // Reached only after an exception. The synthetic 400 lets callers treat the failure
            // like any other unsuccessful status.
            return new HttpResponseMessage(HttpStatusCode.BadRequest);
        }

       

        public async Task<bool> PostAsync<T>(T objData, string path = "", bool isNewApi = false)
        {
            var response = await _PostAsync(objData, path, isNewApi).ConfigureAwait(false);
            return response.IsSuccessStatusCode;
        }

        private async Task<T> GetSingleObject<T>(HttpResponseMessage result)
        {
            try
            {
                var returnCollection = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                var listData = JsonConvert.DeserializeObject<T>(returnCollection, jsonSettings);
                return listData;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            // Parse errors are logged and give default(T), so a successful status can still come
            // with a null result.
            return default(T);
        }

        private async Task<List<T>> GetListObject<T>(HttpResponseMessage result, string path = "")
        {
            try
            {
                var returnCollection = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                var listData = JsonConvert.DeserializeObject<List<T>>(returnCollection, jsonSettings);
                return listData;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    {"API Path",path}
                };
                Crashes.TrackError(e, properties);
            }
            return null;
        }

        public async Task<Tuple<bool, TReturnType>> PostAsyncSingleData<TDataType, TReturnType>(TDataType objData, string path)
            where TReturnType : new()
        {
            var response = await _PostAsync(objData, path).ConfigureAwait(true);
            // On a failed post, the caller gets a new TReturnType instance rather than null. On
            // success it can still be null, because GetSingleObject returns default when parsing
            // fails.
            var returnValue = new TReturnType();
            if (response.IsSuccessStatusCode)
            {
                returnValue = await GetSingleObject<TReturnType>(response).ConfigureAwait(true);
            }
            return new Tuple<bool, TReturnType>(response.IsSuccessStatusCode, returnValue);
        }

        public async Task<Tuple<bool, List<TReturnType>>> PostAsyncListData<TDataType, TReturnType>(TDataType objData, string path)
        {
            var response = await _PostAsync(objData, path).ConfigureAwait(false);
            var returnValue = new List<TReturnType>();
            if (response.IsSuccessStatusCode)
            {
                returnValue = await GetListObject<TReturnType>(response, path).ConfigureAwait(false);
            }
            // A null from GetListObject is replaced by an empty list, so the list in the tuple is
            // never null.
            return new Tuple<bool, List<TReturnType>>(response.IsSuccessStatusCode, returnValue ?? new List<TReturnType>());
        }

        /// <summary>
        /// Blocks on .Result rather than awaiting, and uses its own client with a ten-minute
        /// timeout. It always posts to GetApiUri and never to the VNext URI.
        /// </summary>
        public bool UploadFile(MultipartFormDataContent multipartContent, string path)
        {
            try
            {
                var _client = new HttpClient();
                _client.Timeout = TimeSpan.FromMinutes(10);
                var response = _client.PostAsync(_sessionService.GetApiUri(path), multipartContent).Result;
                var result = response.Content.ReadAsStringAsync().Result;
               
                
                // The logged response size is the body's character count. ContentLength.Value
                // throws if the length is unknown; that exception is caught below and the method
                // returns false.
                new BandwidthServices().AddAsync(path, result.Length.ToString(CultureInfo.InvariantCulture), multipartContent.Headers.ContentLength.Value.ToString(CultureInfo.InvariantCulture));
                _client.Dispose();
                return response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            return false;
        }
    }
}
