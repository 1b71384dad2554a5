/*
 * Describes an HTTP call outcome as a success flag and an optional status code. The generic form
 * adds a payload and an item count, and the plain form carries no payload.
 */
using System.Net;

namespace DorreRio.Models
{
    public class HttpResultBase
    {
        public bool IsSuccess { get; set; }
        public HttpStatusCode? StatusCode { get; set; }
    }

    public class HttpResult<TResult> : HttpResultBase
    {
        public TResult Result { get; set; }
        public int ItemCount { get; set; }
    }

    public class HttpResult : HttpResultBase
    {
    }
}
