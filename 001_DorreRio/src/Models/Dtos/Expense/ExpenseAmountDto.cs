/*
 * Read-side expense amounts for each allowance head, each paired with a matching Days figure.
 */
namespace DorreRio.Models.Dtos.Expense
{
    public class ExpenseAmountDto
    {
        public double Daily { get; set; }
        public double DaysDaily { get; set; }
        public double Fare { get; set; }
        public double DaysFare { get; set; }
        public double ExStation { get; set; }
        public double DaysExStation { get; set; }
        public double NightStay { get; set; }
        public double DaysNightStay { get; set; }
        public double Miscellaneous { get; set; }
        public double DaysMiscellaneous { get; set; }
        /// <summary>
        /// Adds the five amounts and ignores every Days field. For example, Daily 300, Fare 120 and
        /// the rest 0 give 420.
        /// </summary>
        public double Total => Daily + Fare + NightStay + Miscellaneous +ExStation;
    }
}
