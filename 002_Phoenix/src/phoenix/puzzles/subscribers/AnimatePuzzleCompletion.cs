using System.Collections.Generic;
using System.Linq;
using phoenix.campaign;
using phoenix.preferences;
using phoenix.util;
using UnityEngine;

namespace phoenix.puzzles.subscribers
{

/// <summary>
/// Animate a puzzles completion state.
/// </summary>

[RequireComponent(typeof(Animator))]
public class AnimatePuzzleCompletion : Subscriber<NodeData>
{

    [SerializeField]
    [Tooltip("The anim param to set if the player has never seen the completion animation.")]
    private string newCompletionAnimParam = string.Empty;

    [SerializeField]
    [Tooltip("The anim param to set if the player has seen the completion animation.")]
    private string seenCompletionAnimParam = string.Empty;

    protected override void modelChanged()
    {
        base.modelChanged();
        // Incomplete puzzles fire no trigger.
        bool isComplete = model.GetOne<IsCompleteData>().IsComplete;

        if (!isComplete)
        {
            return;
        }

        // Seen completions are stored as one '|'-joined string of node IDs, so an ID must not
        // contain '|'.
        var seenPuzzleCompletionsRaw = Prefs.Instance.SeenPuzzleCompletions.Get().Get().Split('|');
        var seenPuzzleCompletions = new HashSet<string>(seenPuzzleCompletionsRaw);
        // The node's string form is the key saved in prefs.
        string nodeID = model.Node.ToString();

        if (seenPuzzleCompletions.Contains(nodeID))
        {
            // player has seen this puzzle completion before, play the seen animation
            GetComponent<Animator>().SetTrigger(seenCompletionAnimParam);
            return;
        }

        // player has never seen this completion, play the seen once completion animation and save this node as seen
        GetComponent<Animator>().SetTrigger(newCompletionAnimParam);
        // The new completion animation plays once per node; later loads get the seen trigger.
        seenPuzzleCompletions.Add(nodeID);
        // The whole set is rewritten, and its order is not kept.
        Prefs.Instance.SeenPuzzleCompletions.Set(string.Join("|", seenPuzzleCompletions.ToArray()));
    }
}

}
