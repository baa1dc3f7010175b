using UnityEngine;

/// Helpers on GameObjects.
public static class GameObjectUtil
{
    /// The object's T component, added if it has none.
    public static T GetComponentForced<T>(GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    /// Destroys the object, if there is one.
    public static void Destroy(Object target)
    {
        if (target != null) Object.Destroy(target);
    }
}
