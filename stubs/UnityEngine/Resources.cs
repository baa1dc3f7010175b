// Stand-in for UnityEngine.Resources: loads what the game ships in its Resources folder (Application.dataPath/Resources);
// what is not there loads as null, as in the engine. Text files load as TextAssets (a movie is a text file giving its
// length in seconds, a sound one giving its length); a `.prefab` file, asked for as a component, loads as a blank placeholder prefab holding that
// component (or the concrete component its text names), and asked for as a GameObject, as a blank placeholder prefab. Art is not written.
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
            if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = name, length = float.Parse(File.ReadAllText(file).Trim(), System.Globalization.CultureInfo.InvariantCulture) };
            if (typeof(T) == typeof(MovieTexture)) return (T)(Object)new MovieTexture { name = name, duration = float.Parse(File.ReadAllText(file).Trim(), System.Globalization.CultureInfo.InvariantCulture) };
            if (typeof(Component).IsAssignableFrom(typeof(T)) && Path.GetExtension(file) == ".prefab")
            {
                // A prefab file stands for a blank placeholder prefab holding the asked component (inactive, as an asset);
                // the file's text may name the component's concrete type (the prefab's script), as for an abstract one.
                var script = File.ReadAllText(file).Trim();
                var type = script.Length == 0 ? null : System.AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(t => t != null && typeof(T).IsAssignableFrom(t));
                type = type ?? typeof(T);
                if (type.IsAbstract) return null;
                var prefab = new GameObject(name) { asset = true };
                prefab.SetActive(false);
                return (T)(Object)prefab.AddComponent(type);
            }
            if (typeof(T) == typeof(GameObject) && Path.GetExtension(file) == ".prefab")
            {
                var prefab = new GameObject(name) { asset = true };
                prefab.SetActive(false);
                return (T)(Object)prefab;
            }
            return null;
        }

        /// Nothing is held that a scene alone used: done at once.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(() => true); }

        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.GetDirectoryName(folder(path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : load<T>(file, Path.GetFileName(path));
        }

        /// Untyped: a prefab loads as its GameObject, another file as a TextAsset.
        public static Object Load(string path)
        {
            var prefab = Load<GameObject>(path);
            return prefab != null ? prefab : (Object)Load<TextAsset>(path);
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
