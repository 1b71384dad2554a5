/*
 * Maps the db_version_tacking table: an auto-increment row id plus one integer DbVersion per row.
 */
using SQLite;
namespace DorreRio.Entities
{
    [Table("db_version_tacking")]
    public class DbVersionTackingEntity
    {
        [PrimaryKey,AutoIncrement]
        public int? DbVersionTackingId { set; get; }
        public int DbVersion { set;get; }
        public DbVersionTackingEntity()
        {

        }
    }
}
