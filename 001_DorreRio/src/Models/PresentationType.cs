/*
 * Describes a presentation option by title, image source and target page type.
 */
using System;

namespace DorreRio.Models
{
    public class PresentationType
    {
        public PresentationType()
        {

        }

        public string Title { get; set; }
        public string ImageSource { get; set; }
        public Type TargetType { get; set; }
    }
}
