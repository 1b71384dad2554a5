/*
 * Describes a PDF media entry tied to a product code, with a display name, file name, image
 * source, active flag and update time.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class PdfMediaDto
    {
        public int PdfMediaId { get; set; }

        public string ProductCode { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public string ImageSource { get; set; }

        public bool IsActive { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
}
