/*
 * Small sequence helpers that count a non-generic sequence by walking it and read a sequence's
 * static element type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorreRio.Extensions
{
    public static class IEnumerableExtensions
    {
        public static int Count(this IEnumerable enumerable)
        {
            var count = 0;
            foreach (var item in enumerable)
                count++;
            return count;
        }

        public static Type GetEnumeratedType<T>(this IEnumerable<T> a)
        {
            // Returns the compile-time T, so a List<object> holding strings yields typeof(object).
            return typeof(T);
        }
    }
}
