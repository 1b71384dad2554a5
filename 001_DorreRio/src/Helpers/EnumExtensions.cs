/*
 * Reads an attribute from the field behind an enum value. It returns null when the attribute is
 * absent and throws when the value matches no named member.
 */
using System;
using System.Reflection;

namespace DorreRio.Helpers
{
    public static class EnumExtensions
    {
        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            return type.GetField(name).GetCustomAttribute<TAttribute>();
        }
    }
}
