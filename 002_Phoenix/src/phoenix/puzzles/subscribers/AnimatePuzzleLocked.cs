/*
 * A puzzle counts as locked when its status is anything but None or Complete. Each dirty update
 * shows the lock object and turns off the puzzle's selectable to match.
 */
using phoenix.campaign;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.puzzles.subscribers
{

/// <summary>
/// Provide animation state changes when puzzle is locked.
/// </summary>
public class AnimatePuzzleLocked : VersionedSubscriber<NodeData>
{
    [SerializeField]
    [Tooltip("The game object to activate based on whether the puzzle is locked.")]
    private GameObject lockedObject;

    [SerializeField]
    [Tooltip("The selectable for the puzzle.")]
    private Selectable puzzleSelectable;

    protected override void dirtyUpdate()
    {
        var locked = model.Status != OpponentStatus.None && model.Status != OpponentStatus.Complete;
        lockedObject.SetActive(locked);
        puzzleSelectable.interactable = !locked;
    }
}

}
