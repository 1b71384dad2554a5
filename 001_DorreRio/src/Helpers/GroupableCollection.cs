using System.Collections.Generic;

namespace DorreRio.Helpers
{
    /// <summary>
    /// One titled group of a grouped list.
    /// </summary>
    public class GroupableCollection<T> : List<T>
    {
        public GroupableCollection(string key, string shortName, IEnumerable<T> items) : base(items)
        {
            Heading = key;
            ShortName = shortName;
        }

        public string Heading { get; }

        public string ShortName { get; }
    }
}
