/*
 * Refers to a stored image by its Guid and file name.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ImageDto
    {
        public Guid ImageGuid { get; set; }

        public string ImageName { get; set; }
    }
}
