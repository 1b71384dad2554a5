/*
 * Miscellaneous allowance head in the MiscellaneousHead table. It holds a default amount, an
 * optional maximum and icon styling, and its keys come from BaseEntity.
 */
using DorreRio.Entities.Base;
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("MiscellaneousHead")]
    public class MiscellaneousItemEntity : BaseEntity
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string EmailAddress { get; set; } = string.Empty;
        public Guid AllowanceTypeGuid { get; set; }
        public string MiscellaneousTitle { get; set; }
        public string Description { get; set; }
        public int DefaultAmount { get; set; }
        public int? MaximumValue { get; set; }
        public bool IsActive { get; set; }
        public string Icon { get; set; }
        public string IconColor { get; set; }
        /// <summary>
        /// IsRepeated is an int, not a bool.
        /// </summary>
        public int IsRepeated { get; set; }
    }
}
