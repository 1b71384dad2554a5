/*
 * Holds a key performance entry being created: its detail Guid, approval fields, date, and a list
 * of items that each carry weighted sub-items. The item list starts empty rather than null, so
 * callers can add to it straight away.
 */
using DorreRio.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceCreateDto : INotifyPropertyChanged
    {
        public Guid KeyPerformanceDetailGuid { get; set; }
        public string ApprovedByLevelCode { get; set; }
        public bool? IsApproved { get; set; }
        public DateTime KeyPerformanceDate { get; set; }
        public ObservableCollectionFast<KeyPerformanceItemCreateDto> KeyPerformances { get; set; } = new ObservableCollectionFast<KeyPerformanceItemCreateDto>();

        /// <summary>
        /// Stores the value and raises PropertyChanged only when EqualityComparer&lt;T&gt;.Default
        /// finds it differs from the current one; onChanged runs before the event, and the return
        /// value says whether anything changed.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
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
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
