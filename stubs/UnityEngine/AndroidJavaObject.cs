// Stand-in for UnityEngine.AndroidJavaObject: the Java objects the game reaches through the engine's Android bridge.
// Only the app's install folder is served: UnityPlayer.currentActivity.getApplicationInfo().sourceDir, the folder the game runs from.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string methodName)
        {
            return (T)member(methodName + "()");
        }

        public T Get<T>(string fieldName)
        {
            return (T)member(fieldName);
        }

        protected object member(string name)
        {
            switch (className + "." + name)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getApplicationInfo()":
                    return new AndroidJavaObject("android.content.pm.ApplicationInfo");
                case "android.content.pm.ApplicationInfo.sourceDir":
                    return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
                default:
                    throw new InvalidOperationException("The Android bridge has no " + className + "." + name);
            }
        }

        public void Dispose() {}
    }
}
