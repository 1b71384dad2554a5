/*
 * Carries one key performance month as a DateTime in YearMonth.
 */
using System;

namespace DorreRio.Models.Response.KeyPerformance
{
    public class KeyPerformanceMonthResponse
    {
        public DateTime YearMonth { get; set; }
    }
}
