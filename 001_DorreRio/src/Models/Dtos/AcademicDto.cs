/*
 * Carries one academic record: a nullable id, code, name, active flag and creation time.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class AcademicDto
    {
        public int? AcademicId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CreatedAt { get; set; }

        /// <summary>
        /// A separate typed copy of the creation time; setting CreatedAt text does not update this
        /// value, and the reverse is also true.
        /// </summary>
        public DateTime CreatedAtDateTime { get; set; }
        public bool IsActive { get; set; }
    }
}
