/*
 * Field force member row in the FieldForce table, with its keys inherited from BaseEntity.
 * FieldForceCode has a unique index, so duplicate codes are rejected.
 */
using DorreRio.Entities.Base;
using SQLite;

namespace DorreRio.Entities
{
    [Table("FieldForce")]
    public class FieldForceEntity : BaseEntity
    {
        [Unique]
        public string FieldForceCode { get; set; }
        public string FieldForceName { get; set; }
        public string EmailAddress { get; set; }
        public bool IsActive { get; set; }
        public string LevelCode { get; set; }
    }
}
