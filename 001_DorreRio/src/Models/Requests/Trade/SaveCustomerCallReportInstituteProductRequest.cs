/*
 * One product line of an institute call report, linked to that report through
 * CustomerCallReportInstituteGuid.
 */
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveCustomerCallReportInstituteProductRequest
    {
        public Guid Guid { get; set; }

        public Guid CustomerCallReportInstituteGuid { get; set; }

        public string ProductCode { get; set; }
    }
}
