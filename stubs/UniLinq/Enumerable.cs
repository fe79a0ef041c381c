// Stand-in for UniLinq (a Unity-friendly LINQ, not available here): forwards the calls the game makes to System.Linq.
using System;
using System.Collections.Generic;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return System.Linq.Enumerable.Where(source, predicate);
        }

        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.ToList(source);
        }

        public static TSource LastOrDefault<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.LastOrDefault(source);
        }
    }
}
