/*
 * Describes one quiz navigation entry with title, icon, font, route, active flag and target
 * view-model Types.
 */
using System;
using System.Collections.ObjectModel;

namespace DorreRio.Models.Dtos
{
    public class QuizNavigationItemDto
    {
        public string Title { get; set; }
        
        public string Icon { get; set; }

        public string FontFamily { get; set; }
         
        /// <summary>
        /// Unlike the map entry's collection, this one has no initializer and stays null until set.
        /// </summary>
        public Collection<Type> ViewModelNavigateTo { get; set; }

        public string Route { get; set; }

        public bool IsActive { get; set; }
    }
}
