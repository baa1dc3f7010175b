/*
 * Locates a service object by type: first a live scene object of that type, then, for interfaces
 * only, a static Instance property found by reflection. Lookups through reflection are cached per
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace solnerex.core
{
    /// Finds the live provider of a type (a component, or one implementing an interface) in the loaded scenes; for an
    /// interface no component implements, the game's singleton (a class with a static Instance) that does.
    public static class Finder
    {
        static readonly Dictionary<Type, PropertyInfo> singletons = new Dictionary<Type, PropertyInfo>();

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
            // A scene object always wins over a singleton; classes and structs never fall back.
            object match = UnityEngine.Object.FindObjectOfType(typeof(T));
            if (match == null && typeof(T).IsInterface)
            {
                var instance = singletonOf(typeof(T));
                if (instance != null) match = instance.GetValue(null);
            }
            // When nothing is found, value types get their default and reference types get null.
            found = match != null ? (T)match : default(T);
            return match != null;
        }

        static PropertyInfo singletonOf(Type service)
        {
            PropertyInfo instance;
            // The lock guards the shared cache in case lookups run off the main thread.
            lock (singletons)
            {
                if (!singletons.TryGetValue(service, out instance))
                {
                    // Scans only the assembly holding Finder, taking the first concrete
                    // implementer whose public static Instance property returns something of the
                    // service type.
                    instance = typeof(Finder).Assembly.GetTypes()
                        .Where(t => !t.IsAbstract && service.IsAssignableFrom(t))
                        .Select(t => t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static))
                        .FirstOrDefault(p => p != null && service.IsAssignableFrom(p.PropertyType));
                    // A null result is cached too, so a missing singleton costs the scan only
                    // once.
                    singletons.Add(service, instance);
                }
            }
            return instance;
        }

        /// <summary>
        /// Gives null or the default value instead of throwing when nothing is found.
        /// </summary>
        public static T TryFind<T>()
        {
            T found;
            TryFind(out found);
            return found;
        }
    }
}
