/*
 * Extends ProductEntity with video and PDF flags and a sampling text.
 */
using DorreRio.Entities;

namespace DorreRio.Models
{
    public class ProductWithFlags : ProductEntity
    {
        public bool IsVideo { get; set; }
        public bool IsPdf { get; set; }
        public string SamplingStr { get; set; }
    }
}
