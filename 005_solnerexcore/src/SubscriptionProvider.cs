using solnerex.core.data.composition;
using UnityEngine;

/// Holds the data composition that the subscribers on its object and below it in the hierarchy render.
public class SubscriptionProvider : MonoBehaviour
{
    /// <summary>
    /// Null until something assigns it, and it can be replaced at any time.
    /// </summary>
    public DataComposition Data { get; set; }
}
