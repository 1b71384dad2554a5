/*
 * One row of a top products per brick list, with the Mtd and Ytd unit figures kept as strings.
 */
namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticTopBrickProductDto
    {
        public string BrickName { get; set; }
        public string ProductName { get; set; }
        public string MtdUnit { get; set; }
        public string YtdUnit { get; set; }
    }
}
