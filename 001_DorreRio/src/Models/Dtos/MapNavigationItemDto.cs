/*
 * Describes one map navigation entry with title, icon, font, target page identifier and active
 * flag.
 */
using System;
using System.Collections.ObjectModel;

namespace DorreRio.Models.Dtos
{
    public class MapNavigationItemDto
    {
        public string Title { get; set; }

        public string Icon { get; set; }
        
        public string FontFamily { get; set; }

        public string TargetPageIdentifier { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Starts as an empty collection, so Types can be added without creating it first.
        /// </summary>
        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();
    }
}
