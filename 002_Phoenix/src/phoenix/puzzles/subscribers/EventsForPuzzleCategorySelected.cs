/*
 * Fires one of two inspector-assigned UnityEvents depending on whether the PuzzleSelectModel has a
 * selected category. A model change fires the matching event. A dirty update fires an event only
 * when the selected or not-selected state differs from the cached value, so updates with no
 * transition stay silent.
 */
using phoenix.puzzles.data;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.puzzles.subscribers
{
    public class EventsForPuzzleCategorySelected : VersionedSubscriber<PuzzleSelectModel>
    {
        [SerializeField]
        [Tooltip("The event to fire if there is a puzzle category selected.")]
        private UnityEvent onPuzzleCategorySelected;

        [SerializeField]
        [Tooltip("The event to fire if there is not a puzzle category selected.")]
        private UnityEvent onNoPuzzleCategorySelected;

        private bool cachedPuzzleCategorySelected;

        protected override void modelChanged()
        {
            base.modelChanged();
            invokeEvents(model.SelectedCategory != null);
        }

        protected override void dirtyUpdate()
        {
            var puzzleCategorySelected = model.SelectedCategory != null;
            if (puzzleCategorySelected != cachedPuzzleCategorySelected)
            {
                invokeEvents(puzzleCategorySelected);
            }
        }

        private void invokeEvents(bool puzzleCategorySelected)
        {
            if (puzzleCategorySelected)
            {
                onPuzzleCategorySelected.Invoke();
            }
            else
            {
                onNoPuzzleCategorySelected.Invoke();
            }

            // Recorded after the events run, so the next dirtyUpdate compares against the state
            // that was last announced.
            cachedPuzzleCategorySelected = puzzleCategorySelected;
        }
    }
}
