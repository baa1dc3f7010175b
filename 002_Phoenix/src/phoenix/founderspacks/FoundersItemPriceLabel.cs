/*
 * Writes the item's formatted price string into the required Text component whenever the
 * subscribed FoundersItemData changes.
 */
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.founderspacks
{
    [RequireComponent(typeof(Text))]
    public class FoundersItemPriceLabel : Subscriber<FoundersItemData>
    {
        protected override void modelChanged()
        {
            GetComponent<Text>().text = model.FormattedPriceString;
        }
    }
}
