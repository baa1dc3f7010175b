/*
 * Selects this subscriber's Data as the category through PuzzleSelectView, which plays any outro
 * first.
 */
using solnerex.core;

namespace phoenix.puzzles.subscribers
{
    public class PuzzleCategoryButton : Subscriber
    {
        public void SelectCategory()
        {
            Finder.FindOrThrow<PuzzleSelectView>().SelectCategory(Data);
        }
    }
}
