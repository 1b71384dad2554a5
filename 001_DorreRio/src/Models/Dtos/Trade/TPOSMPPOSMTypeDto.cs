/*
 * A type item with a name and a file path.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class TPOSMPPOSMTypeDto
    {
        public Guid Guid { get; set; }
        public string ItemName { get; set; }
        public string FilePath { get; set; }
    }
}
