namespace solnerex.core.ui.ugui.tooltips
{
    /// A text tooltip on a selectable control, shown while the component is enabled.
    public class SelectableStringTooltipSource : StringTooltipSource
    {
    }
}
