/*
 * Asks the player to confirm resigning from a tournament run before finishing it. Pressing the
 * button disables it and starts promptResign, which waits for a two-choice prompt; confirming
 * hands off to the sibling ClaimTournamentRewardOnSelect, while cancelling re-enables the button.
 */
using System.Collections;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.tournament.subscribers;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament
{
    [RequireComponent(typeof(ClaimTournamentRewardOnSelect))]
    [RequireComponent(typeof(Button))]
    public class PromptTournamentResignConfirmOnSelect : MonoBehaviour
    {
        public void Event_PromptResignConfirm()
        {
            // Disabled first so repeated presses cannot open a second prompt while one is showing;
            // after a confirm it stays disabled.
            GetComponent<Button>().interactable = false;
            StartCoroutine(promptResign());
        }

        private IEnumerator promptResign()
        {
            BinaryPrompt prompt = new BinaryPrompt(
                "event.resigntournament.body.label",
                "actionButton.cancel",
                "events.resign",
                "event.resigntournament.header.label");
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
            if (prompt.Result)
            {
                GetComponent<ClaimTournamentRewardOnSelect>().Event_CompleteRunAndClaimRewards();
            }
            else
            {
                GetComponent<Button>().interactable = true;
            }
        }
    }
}
