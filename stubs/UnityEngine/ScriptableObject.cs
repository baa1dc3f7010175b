// Stand-in for UnityEngine.ScriptableObject: a data asset; CreateInstance makes one.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)System.Activator.CreateInstance(typeof(T), true); }
    }
}
