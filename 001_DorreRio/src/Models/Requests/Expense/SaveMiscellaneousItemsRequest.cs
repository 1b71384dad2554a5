/*
 * One miscellaneous expense line: the head and item Guids, the amount, remarks and an image name.
 */
using System;

namespace DorreRio.Models.Requests.Expense
{
    public class SaveMiscellaneousItemsRequest
    {
        public Guid MiscellaneousGuid { get; set; }
        public Guid MiscellaneousItemGuid { get; set; }
        public double Amount { get; set; }
        public string Remarks { get; set; }
        public string ImageName { get; set; }
    }
}
