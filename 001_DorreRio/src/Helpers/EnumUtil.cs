/*
 * Lists every value of enum type T; a non-enum T throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorreRio.Helpers
{
    public static class EnumUtil
    {
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
