using System.Collections.Generic;

/// Collection helpers of the framework.
public static class CollectionUtil
{
    /// Whether the collection (a string, an array, a query; null holds nothing) holds nothing.
    public static bool IsEmpty<T>(this IEnumerable<T> collection)
    {
        if (collection == null) return true;
        using (var items = collection.GetEnumerator())
        {
            return !items.MoveNext();
        }
    }

    /// Adds the other items to the set without the boxed enumerator of HashSet.UnionWith.
    public static void NonAllocatingUnionWith<T>(this HashSet<T> set, IEnumerable<T> other)
    {
        var list = other as IList<T>;
        if (list != null)
        {
            for (var i = 0; i < list.Count; i++) set.Add(list[i]);
            return;
        }
        var hashSet = other as HashSet<T>;
        if (hashSet != null)
        {
            foreach (var item in hashSet) set.Add(item);
            return;
        }
        foreach (var item in other) set.Add(item);
    }
}
