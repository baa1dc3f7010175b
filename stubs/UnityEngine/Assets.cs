// Stand-ins for the engine's art assets: blank placeholders that keep what the game sets on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }

    public class Material : Object
    {
        Dictionary<int, object> properties = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; }

        internal override Object cloneFields()
        {
            var copy = (Material)base.cloneFields();
            copy.properties = new Dictionary<int, object>(properties);
            return copy;
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T get<T>(int id) { return properties.TryGetValue(id, out var v) && v is T t ? t : default(T); }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { properties[id] = value; }
        public float GetFloat(string name) { return get<float>(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { return get<float>(id); }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int id, Color value) { properties[id] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int id) { return properties.TryGetValue(id, out var v) && v is Color c ? c : Color.white; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { properties[id] = value; }
        public Texture GetTexture(string name) { return get<Texture>(Shader.PropertyToID(name)); }
        public Texture GetTexture(int id) { return get<Texture>(id); }
        public bool HasProperty(string name) { return properties.ContainsKey(Shader.PropertyToID(name)); }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
