/*
 * SQLite row in TradeTPOSMCustomerProduct for one product line, with unit type, quantity,
 * feedback, image name and timestamps.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeTPOSMCustomerProduct")]
    public class TradeTPOSMCustomerProductEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// This column has no index or unique constraint, so the same product code can appear more
        /// than once under one TPOSMReportGuid.
        /// </summary>
        public Guid TPOSMReportGuid { get; set; }

        public Guid TypeOfUnitGuid { get; set; }

        /// <summary>
        /// Quantity is a double here, so fractional amounts are kept.
        /// </summary>
        public double Quantity { get; set; }

        public string Feedback { get; set; }

        public string ImageName { get; set; }

        public DateTime  CreatedMobileDatetime { get; set; }

        public DateTime  CalculatedCreatedMobileDatetime { get; set; }

    }
}
