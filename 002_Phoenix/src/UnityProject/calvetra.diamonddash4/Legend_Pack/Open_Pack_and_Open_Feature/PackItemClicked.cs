using solnerex.core.data.composition;

public class PackItemClicked : BubbleEvent
{
    public readonly DataComposition Data;

    public PackItemClicked( DataComposition data )
    {
        this.Data = data;
    }
}
