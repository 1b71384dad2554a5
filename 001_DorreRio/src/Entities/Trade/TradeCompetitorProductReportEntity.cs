/*
 * One competitor product line inside a trade competitor report, holding the prescription status as
 * an int, the quantity, remarks and an optional image.
 */
using SQLite;
using System;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCompetitorProductReportEntity")]
    public class TradeCompetitorProductReportEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }
        [Unique]
        public Guid Guid { get; set; }
        /// <summary>
        /// Links the line to its report by that report's Guid; no foreign key attribute is
        /// declared.
        /// </summary>
        public Guid TradeCompetitorReportGuid { get; set; }
        public string CompetitorProductName { get; set; }
        public int RxStatus { get; set; }
        public int Quantity { get; set; }
        public string ActivityRemarks { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// ImageGuid is nullable, so a line can be saved without an image.
        /// </summary>
        public Guid? ImageGuid { get; set; }
        public string ImageName { get; set; }
    }
}
