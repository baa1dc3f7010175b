/*
 * Shows the subscribed CountData count as text on this object's required Text component each time
 * its dirty update runs.
 */
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.openPackDisplay
{
    [RequireComponent(typeof(Text))]
    public class CountLabel : VersionedSubscriber<CountData>
    {
        protected override void dirtyUpdate()
        {
            GetComponent<Text>().text = model.Count.ToString();
        }
    }
}
