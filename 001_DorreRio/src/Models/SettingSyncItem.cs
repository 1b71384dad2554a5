/*
 * Backs one sync row in settings. Its text properties raise change events so that bound views
 * refresh the Details summary. OnClick is an async callback returning an int and an optional time.
 * Nothing in this class invokes it or copies its result into the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DorreRio.Models
{
    public class SettingSyncItem : INotifyPropertyChanged
    {
        public string Icon { get; set; }
        public string FontFamily { get; set; }

        public string Title { get; set; }
        /// <summary>
        /// Title, IsActive and LastSyncTime are plain auto-properties and raise no change events.
        /// </summary>
        public bool IsActive { get; set; } = true;

        public Func<Task<Tuple<int, DateTime?>>> OnClick { get; set; }

        private string lastSyncElapsed = "Never";
        private int recordsCount;
        private bool isSyncing;

        /// <summary>
        /// Details has no setter or backing field, so it changes only through the extra
        /// notifications raised in the setters below.
        /// </summary>
        public string Details => $"Last Sync: {LastSyncElapsed}\nRecords: {RecordsCount}";
        public DateTime? LastSyncTime { get; set; } = null;
        /// <summary>
        /// The Details notification is raised on every assignment, even when SetProperty finds the
        /// value equal and returns false.
        /// </summary>
        public string LastSyncElapsed { get => lastSyncElapsed; set { SetProperty(ref lastSyncElapsed, value); OnPropertyChanged(nameof(Details)); } }
        public int RecordsCount { get => recordsCount; set { SetProperty(ref recordsCount, value); OnPropertyChanged(nameof(Details)); } }
        public bool IsSyncing { get => isSyncing; set => SetProperty(ref isSyncing, value); }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Compares with the default equality comparer. On a match it returns false and raises
        /// nothing. Otherwise it stores the value, runs onChanged, and then raises PropertyChanged
        /// with the caller's name.
        /// </summary>
        private bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
#pragma warning disable PDN002 // Should notify Parent
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
#pragma warning restore PDN002 // Should notify Parent
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
