/*
 * Describes a main menu entry with display text, images, colour and page types.
 */
using System;
namespace DorreRio.Models
{
    public class MainMenuItem
    {
        public bool IsActive { get; set; } = true;

        public MainMenuItem()
        {
			// Title is still unset when this runs, so Identifier starts as null; a Title given in
			// an object initializer is not copied here.
			Identifier = Title;
        }

        public string Title { get; set; }
        public string Identifier { get; set; }
		public string ImageSource { get; set; }
        public string ImageSourceAlt { get; set; }
        public string Details { get; set; }
        public string BackgroundColor { get; set; }
        public Type TargetType { get; set; }
        public Type NextTargetType { get; set; }
    }
}
