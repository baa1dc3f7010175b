using deckeditor.data;
using UnityEngine;
using solnerex.core.layout.itemlist;
using solnerex.core.datalist;
using solnerex.core.datalist.sorting;
using phoenix.enums;
using phoenix.data;
using deckeditor.ui;
using solnerex.core.match.entity;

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
