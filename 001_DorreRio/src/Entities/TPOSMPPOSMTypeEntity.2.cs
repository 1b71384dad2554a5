/*
 * Item type, name and file path row in the TPOSMPPOSMType table, with its keys inherited from
 * BaseEntity.
 */
using DorreRio.Entities.Base;
using SQLite;

namespace DorreRio.Entities
{
    [Table("TPOSMPPOSMType")]
    public class TPOSMPPOSMTypeEntity : BaseEntity
    {
        public string ItemType { get; set; }
        public string ItemName { get; set; }
        public string FilePath { get; set; }
        public bool IsActive { get; set; }
    }
}
