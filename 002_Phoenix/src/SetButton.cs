/*
 * A filter button for set numbers that adds nothing to the base update.
 */
using deckeditor.data;

public class SetButton : FilterButton<SetFilterData, int>
{
    protected override void dirtyUpdate()
    {
        base.dirtyUpdate();
    }
}
