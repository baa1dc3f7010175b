/*
 * Filter button for visual card types whose dirty update only defers to the base FilterButton.
 */
using deckeditor.data;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

public class TypeButton : FilterButton<TypeFilterData, VisualCardTypes>
{

    protected override void dirtyUpdate()
    {
        base.dirtyUpdate();
    }
}
