using solnerex.core.commands;
using phoenix.puzzles.commands;
using phoenix.UI.globalNav;
using PuzzleSelect = phoenix.PhxScenes;

namespace phoenix.puzzles
{

/// <summary>
/// Puzzle select button component that navigates to the puzzle select scene.
/// </summary>
public class PuzzleSelectButton : UnityEngine.MonoBehaviour
{
    public void GoToPuzzleSelect()
    {
        // The context is created first so PuzzleSelectModel can read PuzzlesContext when the
        // puzzles scene builds it.
        CommandUtil.Execute(new CreatePuzzlesContext());
        CommandUtil.Execute(new SceneTransition(PuzzleSelect.Puzzles, string.Empty, string.Empty));
    }
}

}
