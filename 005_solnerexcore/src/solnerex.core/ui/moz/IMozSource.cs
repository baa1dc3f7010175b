using solnerex.core.data.composition;

namespace solnerex.core.ui.moz
{
    /// What is zoomed: the data shown and where its source is on the screen now.
    public interface IMozSource
    {
        DataComposition SourceData { get; }

        ScreenRect GetCurrentScreenRect();
    }
}
