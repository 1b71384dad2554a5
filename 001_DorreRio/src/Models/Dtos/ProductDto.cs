/*
 * Describes one product: Guid, product code, name, team, Grp and GroupId strings, an image source,
 * an active flag and an update time.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ProductDto
    {
        public Guid Guid { get; set; }

        public string ProductCode { get; set; }

        public string Name { get; set; }

        public string TeamName { get; set; }

        public string Grp { get; set; }

        public string GroupId { get; set; }

        public string ImageSource { get; set; }

        public bool IsActive { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
