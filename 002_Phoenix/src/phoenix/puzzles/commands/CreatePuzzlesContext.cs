using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;

namespace phoenix.puzzles.commands
{

/// <summary>
/// Create the puzzle context that can be accessed to get information about what puzzle set and puzzle should be selected/starting a puzzle game.
/// This context should be cleaned up when returning to the puzzle select scene.
/// </summary>
public class CreatePuzzlesContext : Command
{
    public const string ContextName = "PuzzlesContext";

    protected override IEnumerator execute()
    {
        // Returns right away; the loops below keep the context alive across the puzzle flow.
        DataComposition context = ContextObjectUtil.CreateContextObject(ContextName);
        context.Add(new PuzzlesContext());

        // need to make sure that the puzzle scenes are active before removing the context
        // this is so that the context isn't cleaned up if server messages cause a curtain transition before the puzzle scene is loaded
        while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing)
        {
            yield return null;
        }
        // After leaving Landing, the context lives through Curtain, Puzzles, Playmat and Rewards,
        // and is cleaned up on the first scene outside that set.
        PhxScenes activeScene = PhxScenesUtil.GetCurrentPhxScene();
        while (activeScene == PhxScenes.Curtain ||
            activeScene == PhxScenes.Puzzles ||
            activeScene == PhxScenes.Playmat ||
            activeScene == PhxScenes.Rewards)
        {
            yield return null;
            activeScene = PhxScenesUtil.GetCurrentPhxScene();
        }

        ContextObjectUtil.CleanupContextObject(ContextName, true);
    }
}

}
