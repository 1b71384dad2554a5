/*
 * Row for a senior who can accompany an app user, with a code, a name and an active flag.
 */
using SQLite;

namespace DorreRio.Entities
{
    [Table("SeniorAccompanied")]
    public class SeniorAccompaniedEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? SeniorAccompaniedId { get; set; }
        /// <summary>
        /// AppUserId and SeniorAccompaniedCode together form SeniorAccompaniedUK, so a code appears
        /// once per user.
        /// </summary>
        [Indexed(Name = "SeniorAccompaniedUK", Order = 1, Unique = true)]
        public int AppUserId { get; set; }
        [Indexed(Name = "SeniorAccompaniedUK", Order = 2, Unique = true)]
        public string SeniorAccompaniedCode { get; set; }
        public string SeniorAccompaniedName { get; set; }
        public bool IsActive { get; set; }
    }
}
