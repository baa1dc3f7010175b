using UnityEngine;

/// A behaviour of which the scene holds one: Instance finds it (or makes it on a new object).
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!DoesInstanceExist()) instance = Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }

    public static bool DoesInstanceExist()
    {
        if (instance == null) instance = Object.FindObjectOfType<T>();
        return instance != null;
    }
}
