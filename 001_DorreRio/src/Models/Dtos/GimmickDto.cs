/*
 * Describes one gimmick entry. CreatedAt is kept as text beside CreatedAtDateTime, and GimmickId
 * is nullable, so an entry can exist without an id.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class GimmickDto
    {
        public int? GimmickId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string CreatedAt { get; set; }

        public DateTime CreatedAtDateTime { get; set; }

        public bool IsActive { get; set; }
    }
}
