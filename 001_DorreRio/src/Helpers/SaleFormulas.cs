namespace DorreRio.Helpers
{
    /// <summary>
    /// Sale figures derived from actuals, targets and earlier periods, as percentages.
    /// </summary>
    public static class SaleFormulas
    {
        /// <summary>
        /// Actual as a percentage of the target; 0 when there is no target.
        /// </summary>
        public static double GetAchievement(double actual, double target)
        {
            return target == 0 ? 0 : actual / target * 100;
        }

        /// <summary>
        /// Change from the earlier figure as a percentage of it; 0 when the earlier figure is 0.
        /// </summary>
        public static double GetGrowth(double current, double previous)
        {
            return previous == 0 ? 0 : (current - previous) / previous * 100;
        }

        /// <summary>
        /// The actual of the days gone (monthDays) carried across all the days of the period (totalDays).
        /// </summary>
        public static double GetExpectedSale(double actual, int monthDays, int totalDays)
        {
            return monthDays == 0 ? 0 : actual / monthDays * totalDays;
        }

        public static double GetExpectedSaleAchievement(double actual, int monthDays, int totalDays, double target)
        {
            return GetAchievement(GetExpectedSale(actual, monthDays, totalDays), target);
        }

        public static double GetDifference(double actual, double previous)
        {
            return actual - previous;
        }
    }
}
