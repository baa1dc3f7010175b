/*
 * Holds a settable count; SetCount stores the value and calls markDirty to flag the change.
 */
using phoenix.data.common;

public class CountData : CountLookup
{
    private int count = 0;

    public CountData(int initialCount)
    {
        this.count = initialCount;
    }

    protected override int getCount()
    {
        return this.count;
    }

    public void SetCount(int val)
    {
        this.count = val;
        this.markDirty();
    }
}
