/*
 * A product code and name used for TPOSM reports.
 */
namespace DorreRio.Models.Dtos.Trade
{
   public class TPOSMReportProductDto
    {
        public string ProductCode { get; set; }
        public string Name { get; set; }
    }
}
