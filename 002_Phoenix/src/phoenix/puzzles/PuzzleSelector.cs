using solnerex.core.data.composition;
using phoenix.puzzles.data;
using UnityEngine;

namespace phoenix.puzzles
{

/// <summary>
/// Component that supplies its subscription provider with a new puzzle selection model.
/// </summary>
[RequireComponent(typeof(SubscriptionProvider))]
public class PuzzleSelector : MonoBehaviour
{
    private void Start()
    {
        SubscriptionProvider subscriptionProvider = GetComponent<SubscriptionProvider>();
        // Every Start builds a fresh PuzzleSelectModel, which reads the last-played state from the
        // context.
        DataComposition data = new DataComposition();
        data.Add(new PuzzleSelectModel());
        subscriptionProvider.Data = data;
    }
}

}
