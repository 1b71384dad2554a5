using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DorreRio.Helpers
{
    /// <summary>
    /// Observable collection that changes many items with a single reset notification.
    /// </summary>
    public class ObservableCollectionFast<T> : ObservableCollection<T>
    {
        public ObservableCollectionFast() { }

        public ObservableCollectionFast(IEnumerable<T> collection) : base(collection) { }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Items.Add(item);
            }
            Update();
        }

        /// <summary>
        /// Replaces the whole content with the given items.
        /// </summary>
        public void Reset(IEnumerable<T> items)
        {
            var newItems = items?.ToList() ?? new List<T>();
            Items.Clear();
            foreach (var item in newItems)
            {
                Items.Add(item);
            }
            Update();
        }

        /// <summary>
        /// Replaces the first item that matches; notifies at once unless told to wait for Update().
        /// </summary>
        public void Update(T item, Func<T, bool> predicate, bool notify = true)
        {
            var index = Items.ToList().FindIndex(x => predicate(x));
            if (index < 0)
            {
                return;
            }
            Items[index] = item;
            if (notify)
            {
                Update();
            }
        }

        /// <summary>
        /// Tells the bound views to reread the whole collection.
        /// </summary>
        public void Update()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
