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
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public virtual Material materialForRendering { get { return material; } }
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
