/*
 * Editable key performance item whose weightage totals are computed from its sub-items on every
 * read and also shown as percentage strings.
 */
using DorreRio.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceItemCreateDto : INotifyPropertyChanged
    {
        private string _title;

        public string Title 
        { 
            get => _title;
            set => SetProperty(ref _title, value);
        }
        /// <summary>
        /// Sums the sub-item values on each read, and an empty list gives 0. Example: sub-items of
        /// 0.25 and 0.2 give about 0.45.
        /// </summary>
        public double Weightage => KeyPerformanceSubItem.Sum(x => x.Weightage);
        public double WeightageAchieved => KeyPerformanceSubItem.Sum(x => x.WeightageAchieved);

        /// <summary>
        /// Scales by 100, rounds to two decimals and appends "%", so 0.4567 becomes "45.67%"; the
        /// number is formatted with the current culture.
        /// </summary>
        public string WeightagePercentage => Math.Round(Weightage * 100, 2) + "%";
        public string WeightageAchievedPercentage => Math.Round(WeightageAchieved * 100, 2) + "%";

        public ObservableCollectionFast<KeyPerformanceSubItemCreateDto> KeyPerformanceSubItem { get; set; } = new ObservableCollectionFast<KeyPerformanceSubItemCreateDto>();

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

        /// <summary>
        /// Public, so outside code can raise PropertyChanged for names such as Weightage; the
        /// computed properties raise nothing on their own when sub-items change.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
