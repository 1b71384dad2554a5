/*
 * Holds one item record with its type, name, file path, an active flag that can be unset, and
 * creation time.
 */
using System;

namespace DorreRio.Models.Response.Trade
{
    public class TPOSMPPOSMTypeResponse
    {
        public Guid Guid { get; set; }
        public string? ItemType { get; set; }
        public string? ItemName { get; set; }
        public string? FilePath { get; set; }
        public bool? IsActive { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
