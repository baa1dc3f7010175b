/*
 * Starts a game for the puzzle selected in the PuzzleSelectModel. A click is ignored after an
 * accepted request, or when the model or selected puzzle is missing. Otherwise it records the
 * category and puzzle as last played in the PuzzlesContext. It then runs one command chain:
 * present any pending avatar choice, start the puzzle game, chain PlayMatch through ThenMaybe, and
 * log an error if starting fails.
 */
using solnerex.core.commands;
using phoenix.advancedCampaign.data;
using phoenix.avatarChoice.commands;
using phoenix.campaign;
using phoenix.command;
using phoenix.data.context;
using phoenix.match.commands;
using phoenix.puzzles.commands;
using phoenix.puzzles.data;
using UnityEngine;

namespace phoenix.puzzles.subscribers
{
    public class PuzzlePlayButton : Subscriber<PuzzleSelectModel>
    {
        private bool requestedGame;

        public void PlayPuzzle()
        {
            if (requestedGame)
            {
                return;
            }

            if (model == null)
            {
                Debug.LogError("PuzzlePlayButton can't find the PuzzleSelectModel.");
                return;
            }

            if (model.SelectedPuzzle == null)
            {
                Debug.LogWarning("No puzzle selected to play.");
                return;
            }

            // Set before the command runs so further clicks return early instead of starting
            // another game; nothing in this class clears it.
            requestedGame = true;
            var nodeData = model.SelectedPuzzle.GetOne<NodeData>();
            var puzzlesContext = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>("PuzzlesContext");
            puzzlesContext.LastPlayedCategoryID = model.SelectedCategory.GetOne<CampaignData>().CampaignID;
            puzzlesContext.LastPlayedPuzzleID = nodeData.Node;
            CommandUtil.Execute(new PresentPendingAvatarChoice().Then(new StartPuzzleGame(nodeData.EntryCampaignID, nodeData.Node).ThenMaybe(new PlayMatch()).OrElse(a =>
            {
                Debug.LogErrorFormat("StartPuzzleGame failed: {0}", a.Exception);
            })));
        }
    }
}
