/*
 * Product and doctor click times, each stored with a calculated counterpart, recorded for one
 * exception note.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace DorreRio.Entities
{
    /// <summary>
    /// There is no Table attribute, so sqlite-net names the table after the class.
    /// </summary>
    public class ItemClickedStatisticEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? ItemClickedStatisticId { get; set; }

        /// <summary>
        /// The note's one-to-one property is joined through this column.
        /// </summary>
        [ForeignKey(typeof(ExceptionNoteEntity))]
        public int? ExceptionNoteId { get; set; }

        public DateTime ProductClickTime { get; set; }
        public DateTime CalculatedProductClickTime { get; set; }
        public DateTime DoctorClickTime { get; set; }
        public DateTime CalculatedDoctorClickTime { get; set; }
    }
}
