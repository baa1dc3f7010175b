// Stand-in for UnityEngine.AndroidJavaClass: a Java class reached through the engine's Android bridge, for its static fields.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)member(fieldName);
        }
    }
}
