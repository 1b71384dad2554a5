/*
 * SQLite row in TradeCustomerCallReportInstituteProduct listing one product code on an institute
 * call report.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCustomerCallReportInstituteProduct")]
    public class TradeCustomerCallReportInstituteProductEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        /// <summary>
        /// With ProductCode this forms one composite unique index, so a report can list a product
        /// code only once, and a second insert of the same pair fails.
        /// </summary>
        [Indexed(Name = "UK_TradeCustomerCallReportInstituteProduct", Order = 1, Unique = true)]
        public Guid CustomerCallReportInstituteGuid { get; set; }

        [Indexed(Name = "UK_TradeCustomerCallReportInstituteProduct", Order = 2, Unique = true)]
        public string ProductCode { get; set; }
    }
}
