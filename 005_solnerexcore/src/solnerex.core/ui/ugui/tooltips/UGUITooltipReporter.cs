using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.ui.ugui.tooltips
{
    /// Says whether the pointer is over this UI element, so the tooltip areas show its source's tooltip.
    public class UGUITooltipReporter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool Hovered { get; private set; }

        public TooltipSource Source
        {
            get { return GetComponent<TooltipSource>(); }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Hovered = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Hovered = false;
        }

        void OnDisable()
        {
            Hovered = false;
        }
    }
}
