/*
 * Summarizes visits to one doctor and derives a bar color from how VisitCount compares with
 * TotalDays.
 */
using System;
using Xamarin.Forms;

namespace DorreRio.Models.Dtos
{
    public class DoctorSummaryDto
    {
        public int? DoctorSummaryId { get; set; }
        public int VisitCount { get; set; }
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string Specialty { get; set; }
        public string Class { get; set; }
        public DateTime LastCalled { get; set; }
        public string WorkingArea { get; set; }
        public int TotalDays { get; set; }
        public int TotalReportings { get; set; }
        /// <summary>
        /// Recomputed on each read: equal counts give #36F464, more visits than days give #F44336,
        /// and fewer give #8536F4. For example, VisitCount 5 with TotalDays 4 gives #F44336, and
        /// with both at 0 the counts are equal, so the result is #36F464.
        /// </summary>
        public Color HighlightBarColor
        {
            get
            {
                if (VisitCount == TotalDays)
                {
                    return Color.FromHex("#36F464");
                }
                else if(VisitCount > TotalDays)
                {
                    return Color.FromHex("#F44336");
                }
                return Color.FromHex("#8536F4");
            }
        }
    }
}
