namespace solnerex.core.layout
{
    /// A behaviour holding a layout, brought up to date with its fields (and items) by UpdateLayoutConfiguration.
    public interface ILayoutConfiguration
    {
        ILayout Layout { get; }

        void UpdateLayoutConfiguration();

        int GetLayoutIndex(int itemIndex);
    }
}
