/*
 * Represents a tile in a box-style menu, carrying a title, images for light and dark themes, a
 * route, a click action and the view-model types it leads to. Only IsActive raises
 * PropertyChanged, through SetProperty. Every other property is a plain auto-property, so a bound
 * view does not see later changes to them.
 */
using DorreRio.Contracts.General;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DorreRio.Models
{
    public class BoxMenuItem : INavigateItem, INotifyPropertyChanged
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public ImageSource Image { get; set; }

        public ImageSource ImageForDark { get; set; }
        public string Route { get; set; }

        public Color BackgroundColor { get; set; }
        private bool isActive = true;

        public bool IsActive
        {
            get => isActive;
            set => SetProperty(ref isActive, value);
        }
        public Action OnClicked { get; set; }
        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();

        public string FontFamily { get; set; } = "FAL";
        public string Icon { get; set; } = "\uF128";

        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one. Otherwise it
        /// stores the value, runs onChanged, then raises PropertyChanged with the caller's property
        /// name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
                [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copied to a local so the null check and the invoke see the same handler list.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
