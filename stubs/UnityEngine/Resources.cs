// Stand-in for UnityEngine.Resources: loads what the game ships in its Resources folder (Application.dataPath/Resources);
// what is not there loads as null, as in the engine.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder)) return null;
            var file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            if (typeof(T).IsAssignableFrom(typeof(TextAsset))) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }
}
