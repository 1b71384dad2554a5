/*
 * Sub-customer row under a customer code. It holds address, class, last call details and optional
 * coordinates, and is owned by an app user.
 */
using SQLite;
using System;

namespace DorreRio.Entities.Trade
{
    [Table("SubCustomer")]
    public class SubCustomerEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// AppUserId and Guid together form SubCustomerEntityUK, so the Guid is unique per app user
        /// only.
        /// </summary>
        [Indexed(Name = "SubCustomerEntityUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "SubCustomerEntityUK", Order = 2, Unique = true)]
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// LastCalled is nullable, so a sub-customer that has never been called can be stored
        /// without a date.
        /// </summary>
        public DateTime? LastCalled { get; set; }
        public string LastFeedback { get; set; }
        public string SubCustomerClass { get; set; }
        /// <summary>
        /// The coordinates are nullable, so a row can exist without a location.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool IsActive { get; set; }
    }
}
