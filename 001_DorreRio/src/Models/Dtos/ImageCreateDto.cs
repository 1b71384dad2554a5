/*
 * Describes an image to be created: its name, its path and a Guid.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ImageCreateDto
    {
        /// <summary>
        /// Each new instance gets a fresh Guid unless the caller overwrites it.
        /// </summary>
        public Guid ImageGuid { get; set; } = Guid.NewGuid();

        public string ImageName { get; set; }

        public string ImagePath { get; set; }
    }
}
