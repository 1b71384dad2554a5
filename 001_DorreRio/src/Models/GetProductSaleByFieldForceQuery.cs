/*
 * Requests product sales for one user; ProductCodes starts as an empty list, not null.
 */
using System.Collections.Generic;

namespace DorreRio.Models
{
    public class GetProductSaleByFieldForceQuery
    {
        public string AppUserEmailAddress { get; set; }
        public IEnumerable<string> ProductCodes { get; set; } = new List<string>();
    }
}
