/*
 * Holds a current-month brick sale row. Every field, including serial number and value, is a
 * string.
 */
namespace DorreRio.Models
{
    public class TopCurrentMonthBrickSaleDto
    {
        public string SerialNo { get; set; }
        public string DistributorId { get; set; }
        public string BrickId { get; set; }
        public string BrickName { get; set; }
        public string ActualValue { get; set; }
    }
}
