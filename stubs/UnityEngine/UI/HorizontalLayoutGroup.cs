// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: lays its children out in a row, spacing apart.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Arranges nothing here; Unity's positions children.
    /// </summary>
    public class HorizontalLayoutGroup : UIBehaviour
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }
}
