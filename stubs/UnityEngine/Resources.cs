// Stand-in for UnityEngine.Resources: loads what the game ships in its Resources folder (Application.dataPath/Resources);
// what is not there loads as null, as in the engine. Only text files are there: prefabs and art are not written
// (a movie is a text file giving its length in seconds).
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string folder(string path) { return Path.Combine(Application.dataPath, "Resources", path ?? ""); }

        static T load<T>(string file, string name) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(TextAsset))) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = name };
            if (typeof(T) == typeof(MovieTexture)) return (T)(Object)new MovieTexture { name = name, duration = float.Parse(File.ReadAllText(file).Trim(), System.Globalization.CultureInfo.InvariantCulture) };
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.GetDirectoryName(folder(path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : load<T>(file, Path.GetFileName(path));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = folder(path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => load<T>(f, Path.GetFileNameWithoutExtension(f))).Where(a => a != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) : base(() => true) { this.asset = asset; }

        public Object asset { get; }
    }
}
