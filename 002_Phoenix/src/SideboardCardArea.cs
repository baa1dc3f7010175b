/*
 * Pushes the sideboard model's Items into the assigned ItemList each time the model becomes dirty.
 */
using deckeditor.data;
using UnityEngine;
using solnerex.core.layout.itemlist;
using phoenix.enums;
using phoenix.data;

public sealed class SideboardCardArea : VersionedSubscriber<SideboardCards>
{
    public ItemList itemList;

    protected override void start()
    {
        base.start();
    }

    protected override void dirtyUpdate()
    {
        itemList.SetData(model.Items);
    }
}
