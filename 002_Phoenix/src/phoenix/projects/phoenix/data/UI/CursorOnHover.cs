using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.projects.phoenix.data.UI
{
    /// Shows its cursor while the pointer is over its object, as long as it is enabled (a disabled one leaves the arrow).
    public class CursorOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Texture2D cursor;

        [SerializeField]
        private Vector2 hotspot = Vector2.zero;

        private bool hovered;

        public void OnPointerEnter(PointerEventData eventData)
        {
            hovered = true;
            if (enabled) Cursor.SetCursor(cursor, hotspot, CursorMode.Auto);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            hovered = false;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        private void OnDisable()
        {
            if (hovered) Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
