/*
 * Base class for bindable DTOs. It gives subclasses an equality-guarded setter helper and raises
 * INotifyPropertyChanged events named after the calling property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
namespace DorreRio.Models.Dtos.Base
{
    public class NotifiableDto : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under default
        /// equality. Otherwise it stores the value, runs onChanged, and then raises
        /// PropertyChanged.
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
