/*
 * Page size and page number as plain ints, both zero when unset.
 */
namespace DorreRio.Models.Requests
{
    public class PaginationRequest
    {
        public int PageSize { get; set; }

        public int PageNumber { get; set; }
    }
}
