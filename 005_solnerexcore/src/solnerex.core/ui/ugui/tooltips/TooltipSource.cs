using UnityEngine;

namespace solnerex.core.ui.ugui.tooltips
{
    /// An element that has a tooltip: gives the data the tooltip shows when the pointer is over it.
    public abstract class TooltipSource : MonoBehaviour
    {
        public object Data
        {
            get { return getData(); }
        }

        protected abstract object getData();
    }
}
