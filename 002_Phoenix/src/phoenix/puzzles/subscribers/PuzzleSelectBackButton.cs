/*
 * Clears the category selection through PuzzleSelectView, which switches the view back to the
 * category list.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.puzzles.subscribers
{
    public class PuzzleSelectBackButton : MonoBehaviour
    {
        public void ClearCategorySelection()
        {
            Finder.FindOrThrow<PuzzleSelectView>().SelectCategory(null);
        }
    }
}
