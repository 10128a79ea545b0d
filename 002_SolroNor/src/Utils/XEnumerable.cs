/*
 * Adds a ToList overload that sizes the new list with count before copying every element of source
 * into it.
 */
using System;
using System.Collections.Generic;

namespace SolroNor.Utils
{
    public static class XEnumerable
    {
        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (count.CompareTo(0) < 0 || count.CompareTo(Int32.MaxValue) > 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // count only sets the initial capacity; all items are still added, and the list grows
            // past count if needed.
            var result = new List<TSource>(count);
            result.AddRange(source);
            return result;
        }
    }
}
