/*
 * Selects this subscriber's Data as the puzzle in the scene's PuzzleSelectView model.
 */
using solnerex.core;

namespace phoenix.puzzles.subscribers
{
    public class PuzzleButton : Subscriber
    {
        public void SelectPuzzle()
        {
            Finder.FindOrThrow<PuzzleSelectView>().Model.SelectPuzzle(Data);
        }
    }
}
