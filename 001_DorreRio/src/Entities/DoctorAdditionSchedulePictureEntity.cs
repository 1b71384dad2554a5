/*
 * Maps a picture record in doctor_addition_schedule_pic_tbl: a file name plus the Guid of the
 * owning schedule, both set by the caller.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms;

namespace DorreRio.Entities
{
    [Table("doctor_addition_schedule_pic_tbl")]
    public class DoctorAdditionSchedulePictureEntity
    {
        [PrimaryKey]
        public Guid? DoctorAdditionSchedulePictureUuid { get; set; }
        public string PictureName { get; set; }

        [ForeignKey(typeof(DoctorAdditionScheduleEntity))]
        public Guid? DoctorAdditionScheduleUuid { get; set; }
    }
}
