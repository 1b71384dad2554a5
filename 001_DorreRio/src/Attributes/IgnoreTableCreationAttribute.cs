/*
 * A marker attribute with no members, allowed only on classes.
 */
using System;

namespace DorreRio.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IgnoreTableCreationAttribute : Attribute
    {
    }
}
