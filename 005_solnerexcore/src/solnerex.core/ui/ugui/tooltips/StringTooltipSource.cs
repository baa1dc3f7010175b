/*
 * Exposes a text, set in the Inspector or at runtime, as the data a tooltip area shows; each read
 * of Data returns the current value.
 */
using UnityEngine;

namespace solnerex.core.ui.ugui.tooltips
{
    /// A tooltip source whose tooltip is a text.
    public class StringTooltipSource : TooltipSource
    {
        [SerializeField]
        private string tooltipString;

        public string TooltipString
        {
            get { return tooltipString; }
            set { tooltipString = value; }
        }

        protected override object getData()
        {
            return TooltipString;
        }
    }
}
