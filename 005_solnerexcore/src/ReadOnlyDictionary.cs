using System.Collections.Generic;

/// A dictionary that can be read but not changed, over another one.
public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
{
    public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
    {
    }
}
