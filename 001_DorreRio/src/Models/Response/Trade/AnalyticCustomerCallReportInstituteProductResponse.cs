/*
 * Links one product code to an institute call report through CustomerCallReportInstituteGuid.
 */
using System;

namespace DorreRio.Models.Response.Trade
{
    public class AnalyticCustomerCallReportInstituteProductResponse
    {
        public Guid Guid { get; set; }
        public Guid CustomerCallReportInstituteGuid { get; set; }
        public string? ProductCode { get; set; }
    }
}
