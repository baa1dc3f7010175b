// Stand-in for UnityEngine.UI.Graphic: a UI element's colour and material; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
        static Material defaultUIMaterial;
        /// The UI's shared default material (a blank placeholder), a graphic's material when none is set, as the engine gives it.
        public static Material defaultGraphicMaterial { get { return defaultUIMaterial ?? (defaultUIMaterial = new Material((Shader)null)); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        /// <summary>
        /// Unity applies IMaterialModifier components; here material is returned as is.
        /// </summary>
        public virtual Material materialForRendering { get { return material; } }
        /// <summary>
        /// Null here; Unity gives a white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// Nothing is drawn: fades and redraw marks have nothing to change.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {}
        public virtual void SetAllDirty() {}
        public virtual void SetVerticesDirty() {}
        public virtual void SetMaterialDirty() {}
    }

    public abstract class MaskableGraphic : Graphic {}
}
