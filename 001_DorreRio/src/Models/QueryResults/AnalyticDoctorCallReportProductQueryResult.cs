/*
 * One product row of a doctor call report, with its sample count.
 */
namespace DorreRio.Models.QueryResults
{
    public class AnalyticDoctorCallReportProductQueryResult
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int SampleCount { get; set; }
    }
}
