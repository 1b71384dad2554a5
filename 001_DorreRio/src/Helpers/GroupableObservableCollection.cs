using System.Collections.Generic;

namespace DorreRio.Helpers
{
    /// <summary>
    /// Grouped list source: an observable collection of titled groups.
    /// </summary>
    public class GroupableObservableCollection<T> : ObservableCollectionFast<GroupableCollection<T>>
    {
        public GroupableObservableCollection() { }

        public GroupableObservableCollection(IEnumerable<GroupableCollection<T>> groups) : base(groups) { }
    }
}
