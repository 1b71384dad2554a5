/*
 * Describes a navigation menu entry that may carry shell tabs; it raises no change notifications.
 */
using DorreRio.Contracts.General;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.Models
{
    public class NavigationItem : INavigateItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public ImageSource Image { get; set; }
        public ImageSource ImageForDark { get; set; }
        public string Route { get; set; }
        public List<ShellContent> Tabs { get; set; }
        public Action OnClicked { get; set; }
        /// <summary>
        /// HasImage is true for any non-null Image. HasTabs needs Tabs to be non-null with at least
        /// one entry, so an empty list counts as no tabs.
        /// </summary>
        public bool HasImage => Image != null;
        public bool HasTabs => Tabs != null && Tabs.Any();
        public bool IsActive { get; set; } = true;
        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();

        /// <summary>
        /// Same font and icon defaults as BoxMenuItem.
        /// </summary>
        public string FontFamily { get; set; } = "FAL";
        public string Icon { get; set; } = "\uF128";
    }
}
