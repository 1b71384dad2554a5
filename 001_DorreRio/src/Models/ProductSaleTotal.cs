/*
 * Holds sales totals across time windows: current month, quarter and year to date, plus the prior
 * month's equivalents, each split into units and values. Targets, last year's figures and derived
 * ratios sit alongside them. The class only stores numbers and computes nothing, so any
 * consistency between fields depends on whoever fills them.
 */
namespace DorreRio.Models
{
    public class ProductSaleTotal
    {
        /// <summary>
        /// Actual units and values are ints and hold whole numbers only, whereas the Ach, Goly and
        /// Golm groups below are doubles.
        /// </summary>
        public int ActualUnitCurrentMonth { get; set; }
        public int ActualUnitQuarter { get; set; }
        public int ActualUnitYearToDate { get; set; }
        public int ActualValueCurrentMonth { get; set; }
        public int ActualValueQuarter { get; set; }
        public int ActualValueYearToDate { get; set; }

        /// <summary>
        /// The same three windows as above, taken as of the last month.
        /// </summary>
        public int ActualUnitLastMonth { get; set; }
        public int ActualUnitLastMonthQuarter { get; set; }
        public int ActualUnitLastMonthYearToDate { get; set; }

        public int ActualValueLastMonth { get; set; }
        public int ActualValueLastMonthQuarter { get; set; }
        public int ActualValueLastMonthYearToDate { get; set; }

        /// <summary>
        /// Targets and last-year figures follow the same unit and value, month, quarter and
        /// year-to-date layout as the actual groups.
        /// </summary>
        public int TargetUnitCurrentMonth { get; set; }
        public int TargetUnitQuarter { get; set; }
        public int TargetUnitYearToDate { get; set; }
        public int TargetValueCurrentMonth { get; set; }
        public int TargetValueQuarter { get; set; }
        public int TargetValueYearToDate { get; set; }

        public int LastYearUnitCurrentMonth { get; set; }
        public int LastYearUnitQuarter { get; set; }
        public int LastYearUnitYearToDate { get; set; }
        public int LastYearValueCurrentMonth { get; set; }
        public int LastYearValueQuarter { get; set; }
        public int LastYearValueYearToDate { get; set; }

        /// <summary>
        /// Each of these three groups repeats the six unit and value by window slots, stored as
        /// doubles.
        /// </summary>
        public double AchUnitCurrentMonth { get; set; }
        public double AchUnitQuarter { get; set; }
        public double AchUnitYearToDate { get; set; }
        public double AchValueCurrentMonth { get; set; }
        public double AchValueQuarter { get; set; }
        public double AchValueYearToDate { get; set; }

        public double GolyUnitCurrentMonth { get; set; }
        public double GolyUnitQuarter { get; set; }
        public double GolyUnitYearToDate { get; set; }
        public double GolyValueCurrentMonth { get; set; }
        public double GolyValueQuarter { get; set; }
        public double GolyValueYearToDate { get; set; }

        public double GolmUnitCurrentMonth { get; set; }
        public double GolmUnitQuarter { get; set; }
        public double GolmUnitYearToDate { get; set; }
        public double GolmValueCurrentMonth { get; set; }
        public double GolmValueQuarter { get; set; }
        public double GolmValueYearToDate { get; set; }

        /// <summary>
        /// The Mtd block holds only doubles: two targets, then unit and value measures in parallel
        /// lists of six.
        /// </summary>
        public double MtdTargetUnit { get; set; }
        public double MtdTargetValue { get; set; }
        public double MtdActualUnitAchievement { get; set; }
        public double MtdActualUnitGrowthOverLastMonth { get; set; }
        public double MtdActualUnitGrowthOverLastYear { get; set; }
        public double MtdActualUnitExpectedAchievement { get; set; }
        public double MtdActualUnitProductContribution { get; set; }
        public double MtdActualUnitFieldForceContribution { get; set; }

        public double MtdActualValueAchievement { get; set; }
        public double MtdActualValueGrowthOverLastMonth { get; set; }
        public double MtdActualValueGrowthOverLastYear { get; set; }
        public double MtdActualValueExpectedAchievement { get; set; }
        public double MtdActualValueProductContribution { get; set; }
        public double MtdActualValueFieldForceContribution { get; set; }

        /// <summary>
        /// Unit and value comparison figures mirror each other except in the fifth slot, which is a
        /// bonus for units and a discount for values.
        /// </summary>
        public double MtdLastMonthUnit { get; set; }
        public double MtdActualUnitLastMonthDifference { get; set; }
        public double MtdLastYearUnit { get; set; }
        public double MtdActualUnitExpected { get; set; }
        public double MtdBonusUnit { get; set; }

        public double MtdLastMonthValue { get; set; }
        public double MtdActualValueLastMonthDifference { get; set; }
        public double MtdLastYearValue { get; set; }
        public double MtdActualValueExpected { get; set; }
        public double MtdDiscountValue { get; set; }

        /// <summary>
        /// Units are ints but values are doubles here, unlike the int value fields at the top.
        /// </summary>
        public int SecondLastMonthActualUnit { get; set; }
        public int ThirdLastMonthActualUnit { get; set; }
        public double SecondLastMonthActualValue { get; set; }
        public double ThirdLastMonthActualValue { get; set; }
    }
}
