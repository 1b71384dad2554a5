/*
 * Maps to TradeOrderReport and holds one ordered product for a customer. It records an optional
 * sub-customer, quantity, price, bonus, discount, created and calculated times, position, a
 * mock-location flag and address.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeOrderReport")]
    public class TradeOrderEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        public string UserEmailAddress { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public Guid? SubCustomerGuid { get; set; }

        public string ProductCode { get; set; }

        /// <summary>
        /// Quantity and bonus are non-nullable, so an unset value becomes 0, while price and
        /// discount may be null.
        /// </summary>
        public int OrderQuantity { get; set; }

        public double? Price { get; set; }

        public int Bonus { get; set; }

        public double? DiscountValue { get; set; }

        /// <summary>
        /// This entity names its timestamps CreatedAt and CalculatedCreatedAt instead of the
        /// CreatedMobileDatetime pair used elsewhere.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public DateTime CalculatedCreatedAt { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
        public bool? IsMockLocation { get; set; }
        public string Address { get; set; }
    }
}
