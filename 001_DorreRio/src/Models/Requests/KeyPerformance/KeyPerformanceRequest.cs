/*
 * Key performance request for one field force member on KpiDate, made by the acting user.
 */
using System;

namespace DorreRio.Models.Requests.KeyPerformance
{
    public class KeyPerformanceRequest
    {
        public string FieldForceEmailAddress { get; set; }
        public string UserEmailAddress { get; set; }
        public string UserLevelCode { get; set; }
        public DateTime KpiDate { get; set; }
    }
}
