/*
 * Describes one settings menu entry: its title, icon, font and active flag. Its list of view model
 * types starts empty rather than null.
 */
using System;
using System.Collections.ObjectModel;

namespace DorreRio.Models
{
    public class SettingNavigationItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string FontFamily { get; set; }

        public bool IsActive { get; set; }

        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();
    }
}
