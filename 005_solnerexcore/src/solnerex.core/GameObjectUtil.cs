using UnityEngine;

namespace solnerex.core
{
    /// Helpers on GameObjects and their components.
    public static class GameObjectUtil
    {
        /// The object's component of that type, added when it has none.
        public static T GetComponentForced<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        /// The first component of the transform's object that implements the interface, or null.
        public static T GetMonoInterface<T>(Transform transform) where T : class
        {
            return global::GameObjectUtil.GetMonoInterface<T>(transform);
        }
    }
}
