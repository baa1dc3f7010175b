using System.Collections.Generic;
using System.Reflection;
using solnerex.core.data.providers;

namespace Phoenix.Tests
{
    /// Puts an entry straight into a provider's store, as its own loading would, for tests that skip the loading.
    public static class MapProviders
    {
        /// <summary>
        /// Reaches the private writableAll field by name, so renaming it makes GetField return null
        /// and this call fail.
        /// </summary>
        public static void Put<TKey, TValue>(MapProvider<TKey, TValue> provider, TKey key, TValue value)
        {
            var field = typeof(MapProvider<TKey, TValue>).GetField("writableAll", BindingFlags.Instance | BindingFlags.NonPublic);
            ((Dictionary<TKey, TValue>)field.GetValue(provider))[key] = value;
        }
    }
}
