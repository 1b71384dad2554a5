/*
 * Maps a CallReportFeedbackListValue row that extends BaseEntity. It pairs a list id, which
 * defaults to 0, with a name.
 */
using DorreRio.Entities.Base;
using SQLite;

namespace DorreRio.Entities
{
    [Table("CallReportFeedbackListValue")]
    public class CallReportFeedbackListValueEntity : BaseEntity
    {
        public int ListId { get; set; } = 0;

        public string ListName { get; set; }
    }
}
