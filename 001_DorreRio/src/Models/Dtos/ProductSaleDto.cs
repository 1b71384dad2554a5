/*
 * Carries one product's sales figures for a user, as a flat set of properties with no logic. Each
 * figure comes in a Unit and a Value variant and is grouped by period: current month, last month,
 * quarter and year to date. Counts are ints and achievement, growth and ratio figures are doubles.
 * None is computed here, so every derived figure must be supplied already worked out by whoever
 * fills the object.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ProductSaleDto
    {
        /// <summary>
        /// Nullable, so a record can be held before it has an id.
        /// </summary>
        public int? ProductSaleId { get; set; }

        public string AppUserEmailAddress { get; set; }

        public string LogID { get; set; }

        /// <summary>
        /// The four email fields hold the addresses for the NSM, RSM, DSM and TSO levels as they
        /// stand. Nothing links them to AppUserEmailAddress.
        /// </summary>
        public string NSMEmail { get; set; }

        public string RSMEmail { get; set; }

        public string DSMEmail { get; set; }

        public string TSOEmail { get; set; }

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Actual units sold. Each period is paired with a LastMonth counterpart, for example
        /// ActualUnitQuarter with ActualUnitLastMonthQuarter.
        /// </summary>
        public int ActualUnitCurrentMonth { get; set; }

        public int ActualUnitLastMonth { get; set; }

        public int ActualUnitQuarter { get; set; }

        public int ActualUnitLastMonthQuarter { get; set; }

        public int ActualUnitYearToDate { get; set; }

        public int ActualUnitLastMonthYearToDate { get; set; }

        /// <summary>
        /// Actual values, laid out in the same period order as the actual units above.
        /// </summary>
        public int ActualValueCurrentMonth { get; set; }

        public int ActualValueLastMonth { get; set; }

        public int ActualValueQuarter { get; set; }

        public int ActualValueLastMonthQuarter { get; set; }

        public int ActualValueYearToDate { get; set; }

        public int ActualValueLastMonthYearToDate { get; set; }

        /// <summary>
        /// Targets exist only for current month, quarter and year to date, with no last-month
        /// variants.
        /// </summary>
        public int TargetUnitCurrentMonth { get; set; }

        public int TargetUnitQuarter { get; set; }
        
        public int TargetUnitYearToDate { get; set; }

        public int TargetValueCurrentMonth { get; set; }

        public int TargetValueQuarter { get; set; }

        public int TargetValueYearToDate { get; set; }

        /// <summary>
        /// Last year's figures for the same three periods as the targets, as whole numbers.
        /// </summary>
        public int LastYearUnitCurrentMonth { get; set; }

        public int LastYearUnitQuarter { get; set; }

        public int LastYearUnitYearToDate { get; set; }

        public int LastYearValueCurrentMonth { get; set; }

        public int LastYearValueQuarter { get; set; }

        public int LastYearValueYearToDate { get; set; }

        /// <summary>
        /// Achievement figures are doubles set directly. Nothing here divides actuals by targets,
        /// so a zero target is the filler's concern.
        /// </summary>
        public double AchUnitCurrentMonth { get; set; }

        public double AchUnitQuarter { get; set; }

        public double AchUnitYearToDate { get; set; }

        public double AchValueCurrentMonth { get; set; }

        public double AchValueQuarter { get; set; }

        public double AchValueYearToDate { get; set; }

        /// <summary>
        /// Growth over last year, per period, in Unit and Value variants.
        /// </summary>
        public double GrowthOverLastYearUnitCurrentMonth { get; set; }

        public double GrowthOverLastYearUnitQuarter { get; set; }
        
        public double GrowthOverLastYearUnitYearToDate { get; set; }

        public double GrowthOverLastYearValueCurrentMonth { get; set; }

        public double GrowthOverLastYearValueQuarter { get; set; }

        public double GrowthOverLastYearValueYearToDate { get; set; }

        /// <summary>
        /// Growth over last month, using the same layout as the growth over last year.
        /// </summary>
        public double GrowthOverLastMonthUnitCurrentMonth { get; set; }

        public double GrowthOverLastMonthUnitQuarter { get; set; }

        public double GrowthOverLastMonthUnitYearToDate { get; set; }

        public double GrowthOverLastMonthValueCurrentMonth { get; set; }

        public double GrowthOverLastMonthValueQuarter { get; set; }

        public double GrowthOverLastMonthValueYearToDate { get; set; }

        /// <summary>
        /// ClosingDate is text, while SaleClosingDate at the end is a DateTime. The two are set
        /// separately and not kept in sync here.
        /// </summary>
        public string ClosingDate { get; set; }

        /// <summary>
        /// Actual unit and value counts for the second and third months back.
        /// </summary>
        public int SecondLastMonthActualUnit { get; set; }

        public int SecondLastMonthActualValue { get; set; }

        public int ThirdLastMonthActualUnit { get; set; }

        public int ThirdLastMonthActualValue { get; set; }

        /// <summary>
        /// Month-to-date integer figures follow, in Unit and Value variants. Discount appears only
        /// as a value.
        /// </summary>
        public int LastClosingDayUnit { get; set; }

        public int LastClosingDayValue { get; set; }

        public int MtdTargetUnit { get; set; }

        public int MtdLastMonthUnit { get; set; }

        public int MtdLastYearUnit { get; set; }

        public int MtdBonusUnit { get; set; }

        public int MtdTargetValue { get; set; }

        public int MtdLastMonthValue { get; set; }

        public int MtdLastYearValue { get; set; }

        public int MtdBonusValue { get; set; }

        public int MtdDiscountValue { get; set; }

        /// <summary>
        /// Month-to-date double figures, eight for units and eight for values in matching order.
        /// </summary>
        public double MtdActualUnitAchievement { get; set; }

        public double MtdActualUnitGrowthOverLastMonth { get; set; }

        public double MtdActualUnitGrowthOverLastYear { get; set; }

        public double MtdActualUnitProductContribution { get; set; }

        public double MtdActualUnitFieldForceContribution { get; set; }

        public double MtdActualUnitExpected { get; set; }

        public double MtdActualUnitExpectedAchievement { get; set; }

        public double MtdActualUnitLastMonthDifference { get; set; }

        public double MtdActualValueAchievement { get; set; }

        public double MtdActualValueGrowthOverLastMonth { get; set; }

        public double MtdActualValueGrowthOverLastYear { get; set; }

        public double MtdActualValueProductContribution { get; set; }

        public double MtdActualValueFieldForceContribution { get; set; }

        public double MtdActualValueExpected { get; set; }

        public double MtdActualValueExpectedAchievement { get; set; }

        public double MtdActualValueLastMonthDifference { get; set; }

        /// <summary>
        /// TotalDays and MonthDays are stored as given. No expected-figure arithmetic uses them
        /// inside this class.
        /// </summary>
        public int TotalDays { get; set; }

        public int MonthDays { get; set; }

        public DateTime SaleClosingDate { get; set; }        
    }
}
