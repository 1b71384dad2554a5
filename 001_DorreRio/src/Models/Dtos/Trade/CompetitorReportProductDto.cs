/*
 * Pairs a product code with a product name.
 */
namespace DorreRio.Models.Dtos.Trade
{
    public class CompetitorReportProductDto
    {
        public string ProductCode { get; set; }

        public string Name { get; set; }
    }
}
