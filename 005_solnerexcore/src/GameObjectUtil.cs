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

    /// The object's T component; throws when it has none.
    public static T GetComponentOrThrow<T>(this GameObject gameObject) where T : class
    {
        var component = gameObject.GetComponent<T>();
        if (component == null)
        {
            throw new System.InvalidOperationException(string.Format("{0} has no {1}", gameObject.name, typeof(T).Name));
        }
        return component;
    }

    /// The T component of the component's object; throws when it has none.
    public static T GetComponentOrThrow<T>(this Component component) where T : class
    {
        return component.gameObject.GetComponentOrThrow<T>();
    }
}
