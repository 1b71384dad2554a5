/*
 * Holds one product's sales figures for Newtonsoft.Json, together with four email addresses. Most
 * wire keys are short forms renamed to longer properties, such as ActualUnit to
 * ActualUnitCurrentMonth and ActualUnitQTR to ActualUnitQuarter. Properties without JsonProperty
 * bind by their own names. Figures come in unit and value pairs, and actual, target and last year
 * figures each span the current month, the quarter and the year to date. Every figure is an int,
 * so it reads as 0 when its key is absent.
 */
using System;
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class ProductSaleResponse
    {
        /// <summary>
        /// Has no JsonProperty, so it binds by its own name and stays Guid.Empty when the payload
        /// lacks it.
        /// </summary>
        public Guid ProductSaleGuid { get; set; }

        [JsonProperty(PropertyName = "LogID")]
        public string LogId { get; set; }

        public string NSMEmail { get; set; }

        public string RSMEmail { get; set; }

        public string DSMEmail { get; set; }

        public string TSOEmail { get; set; }

        /// <summary>
        /// The PrdID key fills ProductId, held as a string.
        /// </summary>
        [JsonProperty(PropertyName = "PrdID")]
        public string ProductId { get; set; }

        [JsonProperty(PropertyName = "ActualUnit")]
        public int ActualUnitCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "LastMonthActualUnit")]
        public int ActualUnitLastMonth { get; set; }

        [JsonProperty(PropertyName = "ActualUnitQTR")]
        public int ActualUnitQuarter { get; set; }

        /// <summary>
        /// This property and the other LastMonthQuarter and LastMonthYearToDate figures have no
        /// wire rename. They fill only when the payload uses these property names, which
        /// Newtonsoft.Json matches without regard to case by default.
        /// </summary>
        public int ActualUnitLastMonthQuarter { get; set; }

        [JsonProperty(PropertyName = "ActualUnitYTD")]
        public int ActualUnitYearToDate { get; set; }

        public int ActualUnitLastMonthYearToDate { get; set; }

        [JsonProperty(PropertyName = "ActualValue")]
        public int ActualValueCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "LastMonthActualValue")]
        public int ActualValueLastMonth { get; set; }

        [JsonProperty(PropertyName = "ActualValueQTR")]
        public int ActualValueQuarter { get; set; }

        public int ActualValueLastMonthQuarter { get; set; }

        [JsonProperty(PropertyName = "ActualValueYTD")]
        public int ActualValueYearToDate { get; set; }

        public int ActualValueLastMonthYearToDate { get; set; }

        [JsonProperty(PropertyName = "TargetUnit")]
        public int TargetUnitCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "TargetUnitQTR")]
        public int TargetUnitQuarter { get; set; }

        [JsonProperty(PropertyName = "TargetUnitYTD")]
        public int TargetUnitYearToDate { get; set; }

        [JsonProperty(PropertyName = "TargetValue")]
        public int TargetValueCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "TargetValueQTR")]
        public int TargetValueQuarter { get; set; }

        [JsonProperty(PropertyName = "TargetValueYTD")]
        public int TargetValueYearToDate { get; set; }

        [JsonProperty(PropertyName = "LastYearUnit")]
        public int LastYearUnitCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "LastYearUnitQTR")]
        public int LastYearUnitQuarter { get; set; }

        [JsonProperty(PropertyName = "LastYearUnitYTD")]
        public int LastYearUnitYearToDate { get; set; }

        [JsonProperty(PropertyName = "LastYearValue")]
        public int LastYearValueCurrentMonth { get; set; }

        [JsonProperty(PropertyName = "LastYearValueQTR")]
        public int LastYearValueQuarter { get; set; }

        [JsonProperty(PropertyName = "LastYearValueYTD")]
        public int LastYearValueYearToDate { get; set; }

        /// <summary>
        /// The second and third last months get their own actual unit and value fields. The last
        /// month itself is held in ActualUnitLastMonth and ActualValueLastMonth.
        /// </summary>
        [JsonProperty(PropertyName = "SecondLastMonthActualUnit")]
        public int SecondLastMonthActualUnit { get; set; }

        [JsonProperty(PropertyName = "SecondLastMonthActualValue")]
        public int SecondLastMonthActualValue { get; set; }

        [JsonProperty(PropertyName = "ThirdLastMonthActualUnit")]
        public int ThirdLastMonthActualUnit { get; set; }

        [JsonProperty(PropertyName = "ThirdLastMonthActualValue")]
        public int ThirdLastMonthActualValue { get; set; }

        /// <summary>
        /// Figures for the last closing day, again as a unit and value pair.
        /// </summary>
        [JsonProperty(PropertyName = "LastClosingDayUnit")]
        public int LastClosingDayUnit { get; set; }

        [JsonProperty(PropertyName = "LastClosingDayValue")]
        public int LastClosingDayValue { get; set; }

        /// <summary>
        /// Month-to-date figures. A discount appears only on the value side, as MtdDiscountValue,
        /// with no unit counterpart.
        /// </summary>
        [JsonProperty(PropertyName = "MtdTargetUnit")]
        public int MtdTargetUnit { get; set; }

        [JsonProperty(PropertyName = "MtdLastMonthUnit")]
        public int MtdLastMonthUnit { get; set; }

        [JsonProperty(PropertyName = "MtdLastYearUnit")]
        public int MtdLastYearUnit { get; set; }

        [JsonProperty(PropertyName = "MtdBonusUnit")]
        public int MtdBonusUnit { get; set; }

        [JsonProperty(PropertyName = "MtdTargetValue")]
        public int MtdTargetValue { get; set; }

        [JsonProperty(PropertyName = "MtdLastMonthValue")]
        public int MtdLastMonthValue { get; set; }

        [JsonProperty(PropertyName = "MtdLastYearValue")]
        public int MtdLastYearValue { get; set; }

        [JsonProperty(PropertyName = "MtdBonusValue")]
        public int MtdBonusValue { get; set; }

        [JsonProperty(PropertyName = "MtdDiscountValue")]
        public int MtdDiscountValue { get; set; }

        /// <summary>
        /// Plain day counts from keys of the same names. They read as 0 when absent, which matters
        /// to any caller that divides by them.
        /// </summary>
        [JsonProperty(PropertyName = "TotalDays")]
        public int TotalDays { get; set; }

        [JsonProperty(PropertyName = "MonthDays")]
        public int MonthDays { get; set; }

        /// <summary>
        /// AnyUpd fills UpdatedAt, the same wire key the PDF media model reads into its own
        /// UpdatedAt.
        /// </summary>
        [JsonProperty(PropertyName = "AnyUpd")]
        public DateTime UpdatedAt { get; set; }
    }
}
