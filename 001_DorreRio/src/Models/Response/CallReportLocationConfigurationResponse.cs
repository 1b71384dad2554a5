/*
 * Pairs a range number with a color string for one band.
 */
using System;

namespace DorreRio.Models.Response
{
    public class CallReportLocationConfigurationResponse
    {
        public int Range { get; set; }

        public string Color { get; set; }
    }
}
