/*
 * Shows whether a puzzle category is locked or completed, and whether it can be selected, using
 * completion results from PuzzleProvider.
 */
using solnerex.core;
using phoenix.advancedCampaign.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.puzzles.subscribers
{
    public class RenderPuzzleCategoryState : Subscriber<CampaignData>
    {
        [SerializeField]
        [Tooltip("The object to activate if the category is locked.")]
        private GameObject lockedObject;

        [SerializeField]
        [Tooltip("The object to activate if the category is completed.")]
        private GameObject completedObject;

        [SerializeField]
        [Tooltip("The selectable for the puzzle category.")]
        private Selectable categorySelectable;

        private PuzzleProvider puzzleProvider;

        protected override void start()
        {
            base.start();
            Finder.FindOrThrow(out puzzleProvider);
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            // Locked only when a prerequisite exists and is not yet complete. A locked category is
            // never shown as completed and its selectable is made non-interactable, so at most one
            // of the two objects is active.
            var isLocked = model.PrerequisiteCampaignID != null && !puzzleProvider.IsCategoryCompleted(model.PrerequisiteCampaignID);
            var isCompleted = !isLocked && model.CampaignID != null && puzzleProvider.IsCategoryCompleted(model.CampaignID);

            lockedObject.SetActive(isLocked);
            completedObject.SetActive(isCompleted);
            categorySelectable.interactable = !isLocked;
        }
    }
}
