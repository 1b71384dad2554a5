/*
 * Holds one year-to-date top-customer row, with the same string columns as the current-month row.
 */
namespace DorreRio.Models.Dtos
{
    public class TopYearToDateCustomerSaleDto
    {
        public string SerialNo { get; set; }

        public string DistributorId { get; set; }

        public string BrickId { get; set; }

        public string BrickName { get; set; }

        public string ActualValue { get; set; }

        public string CustomerId { get; set; }

        public string CustomerName { get; set; }
    }
}
