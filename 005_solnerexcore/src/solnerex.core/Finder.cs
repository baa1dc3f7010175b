using System;
using UnityEngine;

namespace solnerex.core
{
    /// Finds the live provider of a type (a component, or one implementing an interface) in the loaded scenes.
    public static class Finder
    {
        public static T FindOrThrow<T>()
        {
            var found = UnityEngine.Object.FindObjectOfType(typeof(T));
            if (found == null)
            {
                throw new InvalidOperationException("No " + typeof(T).Name + " was found in the loaded scenes.");
            }
            return (T)(object)found;
        }
    }
}
