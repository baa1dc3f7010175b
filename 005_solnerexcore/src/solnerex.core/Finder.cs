using System;
using UnityEngine;

namespace solnerex.core
{
    /// Finds the live provider of a type (a component, or one implementing an interface) in the loaded scenes.
    public static class Finder
    {
        public static T FindOrThrow<T>()
        {
            T found;
            if (!TryFind(out found))
            {
                throw new InvalidOperationException("No " + typeof(T).Name + " was found in the loaded scenes.");
            }
            return found;
        }

        public static void FindOrThrow<T>(out T found)
        {
            found = FindOrThrow<T>();
        }

        public static bool TryFind<T>(out T found)
        {
            var match = UnityEngine.Object.FindObjectOfType(typeof(T));
            found = match != null ? (T)(object)match : default(T);
            return match != null;
        }

        public static T TryFind<T>()
        {
            T found;
            TryFind(out found);
            return found;
        }
    }
}
