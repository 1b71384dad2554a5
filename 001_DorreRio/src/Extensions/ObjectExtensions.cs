/*
 * Tests whether an object's runtime type, or a given type, implements IEnumerable; strings and
 * dictionaries count too.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorreRio.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// A null obj throws NullReferenceException at GetType.
        /// </summary>
        public static bool IsDerivedFromIEnumerable(this object obj) => typeof(IEnumerable).IsAssignableFrom(obj.GetType());
        public static bool IsDerivedFromIEnumerable(this Type type) => typeof(IEnumerable).IsAssignableFrom(type);
    }
}
