/*
 * Configures how one kind of data is synchronized. It sets the endpoint, HTTP method, return and
 * service types, and the time column name. Optional hooks are called before the request, during
 * sync and after sync. Pagination and table purging are switched on only by calling UsePagination
 * or PurgeTableOnSynchronized. Their private setters keep them null or false until then.
 */
using DorreRio.Enums;
using DorreRio.Models.Requests;
using System;
using System.Threading.Tasks;

namespace DorreRio.Models
{
    public class SynchronizationOptions
    {
        public bool UseNewApi { get; set; }
        public string TimeColumnName { get; set; }
        public string ApiEndpoint { get; set; }
        public Type ReturnType { get; set; }
        public Type ServiceType { get; set; }
        public HttpMethod HttpMethod { get; set; } = HttpMethod.Post;
        public PaginationRequest PaginationRequest { get; private set; }
        public bool IsPurgeTableOnSynchronizedEnabled { get; private set; }
        public Action OnPurge { get; private set; }
        public Func<object> OnRequesting { get; set; }
        public Func<object, Task<object>> OnSynchronizing { get; set; }
        public Func<object, Task> OnSynchronizedAsync { get; set; }
        public bool AddCurrentLoginUserId { get; set; } = false;

        /// <summary>
        /// Runs the caller's configure action on fresh options and keeps only PageSize. Passing a
        /// null action throws a NullReferenceException on Invoke.
        /// </summary>
        internal void UsePagination(Action<PaginationRequestOptions> paginationOptions)
        {
            var options = new PaginationRequestOptions();

            paginationOptions.Invoke(options);

            PaginationRequest = new PaginationRequest
            {
                PageSize = options.PageSize
            };
        }

        /// <summary>
        /// Sets the purge flag even when onPurge is null. In that case OnPurge stays null while
        /// purging is still enabled.
        /// </summary>
        public void PurgeTableOnSynchronized(Action onPurge = null)
        {
            IsPurgeTableOnSynchronizedEnabled = true;
            OnPurge = onPurge;
        }
    }
}
