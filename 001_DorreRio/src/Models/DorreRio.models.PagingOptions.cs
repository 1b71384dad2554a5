/*
 * Pairs a page number with a page size; both are set only at initialization.
 */
namespace DorreRio.Models;

public record struct PagingOptions
{
    public int PageNumber { get; init; }
    public int PageSize { get; init; }
}
