using UnityEngine;

namespace solnerex.core
{
    /// Copies of a prefab's component, as the views make them.
    public static class ComponentExtensions
    {
        /// A copy of the prefab's object, at the root; returns the copy's component.
        public static T Instantiate<T>(this T prefab) where T : Component
        {
            return Object.Instantiate(prefab);
        }

        /// A copy of the prefab's object under the parent, keeping its local placement.
        public static T Instantiate<T>(this T prefab, Transform parent) where T : Component
        {
            return Object.Instantiate(prefab, parent, false);
        }
    }
}
