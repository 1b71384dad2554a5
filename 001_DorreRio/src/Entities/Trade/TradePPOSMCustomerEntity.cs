/*
 * SQLite row in TradePPOSMCustomer for one installation record at a customer. It holds
 * installation and shelf type, a unit type Guid, quantity, feedback, position with a mock-location
 * flag and address, timestamps, and a pair of optional images.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradePPOSMCustomer")]
    public class TradePPOSMCustomerEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Unique Guid, so inserting a row with an existing Guid fails.
        /// </summary>
        [Unique]
        public Guid Guid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public string InstallationType { get; set; }

        public string ShelfType { get; set; }

        public Guid? TypeOfUnitGuid { get; set; }

        public int? Quantity { get; set; }

        public string FeedBack { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }

        /// <summary>
        /// The pre and post images each have their own optional Guid and name, so either one can be
        /// missing.
        /// </summary>
        public Guid? PreImageGuid { get; set; }
        public string PreImageName { get; set; }

        public Guid? PostImageGuid { get; set; }
        public string PostImageName { get; set; }
    }
}
