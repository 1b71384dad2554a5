/*
 * Holds a database name and an optional sync-info name for a field or property; SyncInfoName stays
 * null when only one argument is given.
 */
using System;
namespace DorreRio.Helpers
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NameAttribute : Attribute
    {
        public string DBName { get; private set; }
        public string SyncInfoName { get; private set; }
        public NameAttribute(string dbName, string syncInfoName = null)
        {
            DBName = dbName;
            SyncInfoName = syncInfoName;
        }
    }
}
