// Stand-ins for the engine's art assets: blank placeholders that keep what the game sets on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Unlike Unity, the format and mip chain are ignored: only the size is kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) {}

        /// Copies the active render target's pixels: nothing is drawn, so the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY) {}

        /// The texture as a PNG file: its size, every pixel blank (transparent black).
        public byte[] EncodeToPNG()
        {
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            writeInt(header, 0, width);
            writeInt(header, 4, height);
            header[8] = 8; // 8 bits a channel
            header[9] = 6; // RGBA
            chunk(png, "IHDR", header);
            var rows = new byte[height * (1 + 4 * width)]; // each row: filter "none", then its blank pixels
            var data = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(data, System.IO.Compression.CompressionLevel.Optimal, true)) zlib.Write(rows, 0, rows.Length);
            chunk(png, "IDAT", data.ToArray());
            chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void writeInt(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24); buffer[at + 1] = (byte)(value >> 16); buffer[at + 2] = (byte)(value >> 8); buffer[at + 3] = (byte)value;
        }

        static void chunk(System.IO.Stream png, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            writeInt(bytes, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
            data.CopyTo(bytes, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= bytes[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            writeInt(bytes, 8 + data.Length, (int)~crc);
            png.Write(bytes, 0, bytes.Length);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth buffer's bits are ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        /// The render target that ReadPixels reads.
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped, whereas Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        /// <summary>
        /// Unity returns null for a shader name it cannot find; here every name gives a new shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        /// <summary>
        /// The keyword is only recorded; no shader variant changes as it would in Unity.
        /// </summary>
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
        /// <summary>
        /// Unity asks the shader whether it declares the property; here only a property set on this
        /// material counts.
        /// </summary>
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
