/*
 * Describes one management menu entry: display name, icon, font, active flag and details, plus the
 * view-model Type to navigate to when chosen.
 */
using DorreRio.ViewModels.Base;
using System;

namespace DorreRio.Models.Dtos
{
    public class ManagementItemDto
    {
        public string Name { get; set; }
        
        public string Icon { get; set; }
        
        public string FontFamily { get; set; }
        
        public bool IsActive { get; set; }
        
        public Type ViewModelNavigateTo { get; set; }

        public string Details { get; set; }
    }
}
