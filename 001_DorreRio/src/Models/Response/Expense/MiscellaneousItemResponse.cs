/*
 * Describes one miscellaneous expense line within an expense entry: its two identifiers, name,
 * remarks, optional amount, repeat value and image name.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response.Expense
{
    public class MiscellaneousItemResponse
    {
        public Guid MiscellaneousGuid { get; set; }
        public Guid MiscellaneousItemGuid { get; set; }
        /// <summary>
        /// Starts as an empty string, so a missing name reads as empty rather than null.
        /// </summary>
        public string Name { get; set; } = String.Empty;
        public string? Remarks { get; set; }
        [JsonPropertyName("amount")]
        public double? ExpenseAmount { get; set; }
        /// <summary>
        /// Declared as an int, not a bool, so the payload must send a number here.
        /// </summary>
        public int IsRepeated { get; set; }
        public string? ImageName { get; set; }
    }
}
