// Stand-in for JsonFx.Linq, JsonFx's query helpers: the enumerable query the game calls, handed on to System.Linq.
using System;
using System.Collections.Generic;

namespace JsonFx.Linq
{
    public static class JsonFxLinqExtensions
    {
        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.Any(source, predicate);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.FirstOrDefault(source, predicate);
        }
    }
}
