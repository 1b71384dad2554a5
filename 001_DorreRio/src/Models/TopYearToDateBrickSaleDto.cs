/*
 * Same string-only shape as the current-month brick sale row.
 */
namespace DorreRio.Models
{
    public class TopYearToDateBrickSaleDto
    {
        public string SerialNo { get; set; }
        public string DistributorId { get; set; }
        public string BrickId { get; set; }
        public string BrickName { get; set; }
        public string ActualValue { get; set; }
    }
}
