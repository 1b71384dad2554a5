/*
 * A memberless marker attribute, allowed at most once per property.
 */
using System;

namespace DorreRio.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class QueryIgnoreAttribute : Attribute
    {
    }
}
