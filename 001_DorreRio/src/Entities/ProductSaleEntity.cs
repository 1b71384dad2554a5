/*
 * Sales performance snapshot for one product and app user. It holds actual, target and last-year
 * figures in units and in value across month, quarter and year-to-date periods. It also stores
 * month-to-date figures and the emails of the manager levels. Every figure is an int, so the
 * columns hold whole numbers only.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("ProductSale")]
    public class ProductSaleEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? ProductSaleId { get; set; }

        /// <summary>
        /// ProductSaleGuid is unique, and SQLite assigns the integer id on insert.
        /// </summary>
        [Unique]
        public Guid ProductSaleGuid { get; set; }

        public string ProductName { get; set; }
        public string AppUserEmailAddress { get; set; }
        public string LogId { get; set; }
        /// <summary>
        /// Emails for the NSM, RSM, DSM and TSO levels, each in its own column.
        /// </summary>
        public string NSMEmail { get; set; }
        public string RSMEmail { get; set; }
        public string DSMEmail { get; set; }
        public string TSOEmail { get; set; }
        public string ProductId { get; set; }

        /// <summary>
        /// Six actual unit counts. The actual value block below uses the same six periods in the
        /// same order.
        /// </summary>
        public int ActualUnitCurrentMonth { get; set; }
        public int ActualUnitLastMonth { get; set; }
        public int ActualUnitQuarter { get; set; }
        public int ActualUnitLastMonthQuarter { get; set; }
        public int ActualUnitYearToDate { get; set; }
        public int ActualUnitLastMonthYearToDate { get; set; }

        public int ActualValueCurrentMonth { get; set; }
        public int ActualValueLastMonth { get; set; }
        public int ActualValueQuarter { get; set; }
        public int ActualValueLastMonthQuarter { get; set; }
        public int ActualValueYearToDate { get; set; }
        public int ActualValueLastMonthYearToDate { get; set; }

        /// <summary>
        /// Targets and last-year figures cover only three periods each: current month, quarter and
        /// year to date. Each period has a unit and a value column.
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
        /// Second and third last month actuals, with one unit and one value column for each month.
        /// </summary>
        public int SecondLastMonthActualUnit { get; set; }
        public int SecondLastMonthActualValue { get; set; }
        public int ThirdLastMonthActualUnit { get; set; }
        public int ThirdLastMonthActualValue { get; set; }

        public int LastClosingDayUnit { get; set; }
        public int LastClosingDayValue { get; set; }

        /// <summary>
        /// Month-to-date block: target, last month, last year and bonus figures in both units and
        /// value. It also has a discount value with no unit counterpart.
        /// </summary>
        public int MtdTargetUnit { get; set; }
        public int MtdLastMonthUnit { get; set; }
        public int MtdLastYearUnit { get; set; }
        public int MtdBonusUnit { get; set; }
        public int MtdTargetValue { get; set; }
        public int MtdLastMonthValue { get; set; }
        public int MtdLastYearValue { get; set; }
        public int MtdBonusValue { get; set; }
        public int MtdDiscountValue { get; set; }

        public int TotalDays { get; set; }
        public int MonthDays { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
