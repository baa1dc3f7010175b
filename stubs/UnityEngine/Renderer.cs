// Stand-in for UnityEngine.Renderer and MeshRenderer: the materials an object is drawn with (nothing is drawn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        bool instanced;
        MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
        public Material sharedMaterial { get { return m_Materials.FirstOrDefault(); } set { m_Materials = new[] { value }; } }

        /// The renderer's own copies of its materials, made on first use, as the engine does.
        public Material[] materials
        {
            get
            {
                if (!instanced) m_Materials = m_Materials.Select(m => m != null ? new Material(m) { name = m.name + " (Instance)" } : null).ToArray();
                instanced = true;
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); instanced = true; }
        }

        public Material material { get { return materials.FirstOrDefault(); } set { materials = new[] { value }; } }

        /// <summary>
        /// The block is only stored and nothing reads it back here, while Unity applies it when
        /// drawing and returns it from GetPropertyBlock.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
    }

    public class MeshRenderer : Renderer {}

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    /// Stand-in for UnityEngine.MeshFilter: the mesh a MeshRenderer draws.
    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        /// <summary>
        /// Returns the shared mesh itself, so edits reach every user of it; Unity's mesh gives a
        /// copy made on first access and owned by this filter.
        /// </summary>
        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    /// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer values over the materials'.
    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public void SetFloat(int id, float value) { values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public float GetFloat(int id) { return values.TryGetValue(id, out var v) && v is float f ? f : 0f; }
        public void SetTexture(int id, Texture value) { values[id] = value; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public Texture GetTexture(int id) { return values.TryGetValue(id, out var v) ? v as Texture : null; }
        public void SetColor(int id, Color value) { values[id] = value; }
        public void Clear() { values.Clear(); }
    }
}
