using UnityEngine;

namespace phoenix.projects.phoenix.data.UI
{
    /// The pointer over the cards: which card it hovers.
    public class CursorController : MonoBehaviour
    {
        public GameObject Hovered { get; private set; }

        public void MouseEnter(GameObject card)
        {
            Hovered = card;
        }

        public void MouseExit()
        {
            Hovered = null;
        }

        /// Shows or hides the system's pointer (hidden while a targeting arrow stands in for it).
        public void ShowCursor(bool show)
        {
            Cursor.visible = show;
        }

        /// A drag begins: the pointer carries that card (none when null) and hovers nothing else.
        public void StartDrag(GameObject card)
        {
            Hovered = card;
        }

        public void EndDrag()
        {
            Hovered = null;
        }
    }
}
