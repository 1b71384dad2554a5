/*
 * SQLite row in TradeTPOSMCustomer recording only who, which customer, when and where, with an
 * optional position, a mock-location flag and an address.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeTPOSMCustomer")]
    public class TradeTPOSMCustomerEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Unique Guid, so a second insert with the same value fails.
        /// </summary>
        [Unique]
        public Guid Guid { get; set; }

        public string UserEmailAddress { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }

        public DateTime CalculatedCreatedMobileDatetime { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }

    }
}
