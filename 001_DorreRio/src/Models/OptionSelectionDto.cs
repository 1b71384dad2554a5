/*
 * Describes a selectable option with a title, an icon and page types; IsActive defaults to false,
 * unlike the menu item models.
 */
using System;

namespace DorreRio.Models
{
    public class OptionSelectionDto
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type Page { get; set; }
		public string TargetPageIdentifier { get; set; }
        public Type TargetPage { get; set; }

        public bool IsActive { get; set; }
    }
}
