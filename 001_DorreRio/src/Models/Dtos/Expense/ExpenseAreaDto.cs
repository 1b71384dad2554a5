/*
 * Expense area option with a distance code, a label and an optional distance in kilometres.
 */
namespace DorreRio.Models.Dtos.Expense
{
    public class ExpenseAreaDto
    {
        public string DistanceCode { get; set; }
        public string ExpenseArea { get; set; }
        public double? DistanceInKilometer { get; set; }
    }
}
