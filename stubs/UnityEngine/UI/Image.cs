// Stand-in for UnityEngine.UI.Image: shows a sprite, possibly partly filled.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_PreserveAspect;
        Sprite m_OverrideSprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Sprite overrideSprite { get { return m_OverrideSprite ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
        public override Texture mainTexture { get { return overrideSprite ? overrideSprite.texture : null; } }

        public void SetNativeSize()
        {
            // Unity divides the sprite's size by pixelsPerUnit and sets anchorMax to anchorMin
            // first; this stub copies the sprite rect's size into sizeDelta as is.
            if (overrideSprite && rectTransform != null) rectTransform.sizeDelta = overrideSprite.rect.size;
        }
    }
}
