/*
 * Names one picture attached to a schedule, together with its own Guid.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class DoctorAdditionSchedulePictureDto
    {
        public Guid DoctorAdditionSchedulePictureUuid { get; set; }
        public string PictureName { get; set; }
        public DoctorAdditionSchedulePictureDto()
        {
        }

        /// <summary>
        /// Assigns a fresh Guid on each call; the parameterless constructor leaves the Guid as
        /// Guid.Empty.
        /// </summary>
        public DoctorAdditionSchedulePictureDto(string pictureName)
        {
            this.PictureName = pictureName;
            DoctorAdditionSchedulePictureUuid = Guid.NewGuid();
        }
    }
}
