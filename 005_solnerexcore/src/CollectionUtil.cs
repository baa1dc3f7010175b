using System.Collections.Generic;

/// Collection helpers of the framework.
public static class CollectionUtil
{
    /// Whether the collection (a string, an array, a query; null holds nothing) holds nothing.
    public static bool IsEmpty<T>(IEnumerable<T> collection)
    {
        if (collection == null) return true;
        using (var items = collection.GetEnumerator())
        {
            return !items.MoveNext();
        }
    }
}
