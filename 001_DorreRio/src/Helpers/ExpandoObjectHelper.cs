/*
 * Checks whether an ExpandoObject defines a member by querying its dictionary view; a null object
 * yields false.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace DorreRio.Helpers
{
    public static class ExpandoObjectHelper
    {
        public static bool HasProperty(ExpandoObject obj, string propertyName)
        {
            return obj != null && ((IDictionary<string, object>)obj).ContainsKey(propertyName);
        }
    }
}
