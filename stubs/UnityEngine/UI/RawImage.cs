// Stand-in for UnityEngine.UI.RawImage: shows a texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        /// <summary>
        /// With no texture this gives null; Unity falls back to the material's texture, or to
        /// white.
        /// </summary>
        public override Texture mainTexture { get { return m_Texture; } }
    }
}
