/*
 * Sets a bool animator parameter to whether this object's puzzle data is the selected puzzle. The
 * model is the one held by the PuzzleSelectView found in the scene, so all puzzle objects share
 * one selection and re-evaluate when it is marked dirty.
 */
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.puzzles.data;
using UnityEngine;

namespace phoenix.puzzles.subscribers
{

/// <summary>
/// Provide animation state changes when puzzle is selected.
/// </summary>
public class AnimateSelectedPuzzle : VersionedView<PuzzleSelectModel>
{
    [SerializeField]
    [Tooltip("The subscription provider containing the data for the puzzle represented by this object.")]
    private SubscriptionProvider puzzleSubscriptionProvider;

    [SerializeField]
    [Tooltip("The animator to trigger based on whether or not the puzzle is selected.")]
    private Animator selectedAnimator;

    [SerializeField]
    [Tooltip("The animation parameter to set based on whether or not the puzzle is selected.")]
    private string selectedAnimParam = string.Empty;

    protected override void Start()
    {
        base.Start();
        // FindOrThrow fails at Start if no PuzzleSelectView exists, and then this view never gets
        // a model.
        Model = Finder.FindOrThrow<PuzzleSelectView>().Model;
    }

    protected override void dirtyUpdate()
    {
        // Reference comparison between this object's composition and the model's SelectedPuzzle.
        bool selected = puzzleSubscriptionProvider.Data == Model.SelectedPuzzle;
        selectedAnimator.SetBool(selectedAnimParam, selected);
    }
}

}
