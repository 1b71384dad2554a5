/*
 * One entry of an analytics navigation menu: title, icon glyph and font, an active flag and target
 * view-model types.
 */
using System;

namespace DorreRio.Models.Dtos.Analytics
{
    public class AnalyticNavigationItemDto
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string FontFamily { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Starts as an empty collection, so callers can add target types without a null check.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Type> ViewModelNavigateTo { get; set; } = new System.Collections.ObjectModel.Collection<Type>();
    }
}
