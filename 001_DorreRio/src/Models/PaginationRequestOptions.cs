/*
 * Holds a page size, which is 0 until assigned.
 */
namespace DorreRio.Models
{
    public class PaginationRequestOptions
    {
        public int PageSize { get; set; }
    }
}
