/*
 * Bubbling event that carries the data of a clicked pack item upward.
 */
using solnerex.core.data.composition;
using solnerex.core.events;

public class PackItemClicked : BubbleEvent
{
    public readonly DataComposition Data;

    public PackItemClicked( DataComposition data )
    {
        this.Data = data;
    }
}
