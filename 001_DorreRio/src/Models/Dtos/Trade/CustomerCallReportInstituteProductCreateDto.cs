/*
 * One product code entry carrying its own Guid and a CustomerCallReportInstituteGuid.
 */
using System;

namespace DorreRio.Models.Dtos.Trade
{
    public class CustomerCallReportInstituteProductCreateDto
    {
        public Guid Guid { get; set; }
        public Guid CustomerCallReportInstituteGuid { get; set; }
        public string ProductCode { get; set; }
    }
}
