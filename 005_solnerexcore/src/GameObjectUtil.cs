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

    /// A copy of the object (a material, a prefab).
    public static T Instantiate<T>(T original) where T : Object
    {
        return Object.Instantiate(original);
    }

    /// A copy of the prefab under the parent, keeping its local placement.
    public static T Instantiate<T>(T prefab, Transform parent) where T : Object
    {
        return Object.Instantiate(prefab, parent, false);
    }

    /// A copy of the prefab under the parent, holding the data for its subscribers.
    public static SubscriptionProvider InstantiateWithDataComposition(this SubscriptionProvider prefab, Transform parent,
        solnerex.core.data.composition.DataComposition data)
    {
        var instance = Instantiate(prefab, parent);
        instance.Data = data;
        return instance;
    }

    /// Puts the object under the parent at its origin, unrotated and unscaled.
    public static void ParentToAndZero(this GameObject gameObject, Transform parent)
    {
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
    }

    /// Puts the component's object under the parent at its origin, unrotated and unscaled.
    public static void ParentToAndZero(Component component, Transform parent)
    {
        ParentToAndZero(component.gameObject, parent);
    }

    /// Puts the transform at its parent's origin, unrotated and unscaled.
    public static void ToIdentityTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static T GetComponentForced<T>(Component component) where T : Component
    {
        return GetComponentForced<T>(component.gameObject);
    }

    /// Destroys the object, if there is one.
    public static void Destroy(Object target)
    {
        if (target != null) Object.Destroy(target);
    }

    /// The first component of the transform's object that implements the interface, or null.
    /// Puts the object and everything under it on the layer.
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    public static T GetMonoInterface<T>(Transform transform) where T : class
    {
        return transform.GetComponent(typeof(T)) as T;
    }

    /// The first component of the object that implements the interface; throws when there is none.
    public static T GetMonoInterfaceOrThrow<T>(this Component component) where T : class
    {
        var found = GetMonoInterface<T>(component.transform);
        if (found == null) throw new System.InvalidOperationException(component.name + " has no " + typeof(T).Name + ".");
        return found;
    }

    /// The object's T component; throws when it has none.
    /// The first behaviour of the object that implements the interface.
    public static T GetMonoInterface<T>(this Component component) where T : class
    {
        return GetMonoInterface<T>(component.transform);
    }

    public static T GetComponentOrThrow<T>(GameObject gameObject)
    {
        var component = gameObject.GetComponent<T>();
        if (component == null) throw new System.InvalidOperationException(gameObject.name + " has no " + typeof(T).Name + ".");
        return component;
    }

    public static T GetComponentOrThrow<T>(this Component component)
    {
        return GetComponentOrThrow<T>(component.gameObject);
    }

    /// The first T on the hit transforms or their parents, front-most transform first; null if none has one.
    public static T GetComponentInVisualAncestry<T>(this System.Collections.Generic.IList<Transform> transforms) where T : class
    {
        foreach (var hit in transforms)
        {
            for (var current = hit; current != null; current = current.parent)
            {
                var found = current.GetComponent(typeof(T)) as T;
                if (found != null) return found;
            }
        }
        return null;
    }

    /// The first T on the transform or its parents; null if none has one.
    public static T GetComponentInVisualAncestry<T>(this Transform transform) where T : class
    {
        return new[] { transform }.GetComponentInVisualAncestry<T>();
    }

    /// The T that the pointer of the sample is over (on a hit transform or its parents), or null.
    public static T GetInterfaceFromSample<T>(solnerex.core.input.InputSample sample) where T : class
    {
        return sample.Hit.HasValue ? sample.Hit.Value.Transforms.GetComponentInVisualAncestry<T>() : null;
    }

    /// Puts the object under the parent at the parent's origin.
    public static void ParentToAndZeroPosition(GameObject child, Transform parent)
    {
        child.transform.SetParent(parent, false);
        child.transform.localPosition = Vector3.zero;
    }

    /// Destroys every child of the transform, except those keep says to keep.
    public static void DestroyAllChildren(Transform parent, System.Func<Transform, bool> keep = null)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            var child = parent.GetChild(i);
            if (keep == null || !keep(child)) Object.Destroy(child.gameObject);
        }
    }
}
