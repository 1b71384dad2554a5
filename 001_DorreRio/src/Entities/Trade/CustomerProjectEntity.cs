/*
 * Project row for a customer code, holding a project name, details and an active flag.
 */
using SQLite;
using System;

namespace DorreRio.Entities.Trade
{
    [Table("CustomerProject")]
    public class CustomerProjectEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// AppUserId and Guid together form CustomerProjectEntityUK, so the Guid is unique only per
        /// app user, not across the whole table.
        /// </summary>
        [Indexed(Name = "CustomerProjectEntityUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }

        [Indexed(Name = "CustomerProjectEntityUK", Order = 2, Unique = true)]
        public Guid Guid { get; set; }
        public string CustomerCode { get; set; }
        public string ProjectName { get; set; }
        public string Details { get; set; }
        public bool IsActive { get; set; }
    }
}
