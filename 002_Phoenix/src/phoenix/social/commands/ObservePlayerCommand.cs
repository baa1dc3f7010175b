/*
 * Tries to join an account's match as an observer and play it. On failure it shows an OK prompt
 * with the join error, first transitioning to transitionSceneOnError when one is given.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.matchmaking.commands;
using phoenix.match.commands;
using phoenix.UI.globalNav;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;

namespace phoenix.social.commands
{
    public class ObservePlayerCommand : Command
    {
        private readonly AccountID accountToObserve;
        /// <summary>
        /// PhxScenes.NONE, the default, means the failure path stays in the current scene.
        /// </summary>
        private readonly PhxScenes transitionSceneOnError;


        public ObservePlayerCommand(AccountID accountToObserve, PhxScenes transitionSceneOnError = PhxScenes.NONE)
        {
            this.accountToObserve = accountToObserve;
            this.transitionSceneOnError = transitionSceneOnError;
        }

        protected override IEnumerator execute()
        {
            Command command = null;
            var joinCommand = new JoinAsObserverCommand(accountToObserve);

            if (transitionSceneOnError == PhxScenes.NONE)
            {
                // The error text is read inside a lambda, so joinCommand.ErrorMsg is evaluated
                // only when the failure branch runs, after the join attempt.
                command = joinCommand
                    .ThenMaybe(new PlayMatch())
                    .OrElse(
                        fail => new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession,
                            new OkPrompt(joinCommand.ErrorMsg.DisplayText))).AsCommand();
            }
            else
            {
                // The scene transition comes before the prompt, so the prompt appears in the new
                // scene; ErrorMsg is again read lazily inside the lambda.
                command = joinCommand.ThenMaybe(new PlayMatch()).OrElse(
                    new SceneTransition(transitionSceneOnError)
                        .Then(phxScene => new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession,
                            new OkPrompt(joinCommand.ErrorMsg.DisplayText)))).AsCommand();
            }
            // The composed chain is returned as this command's enumerator, so it runs as part of
            // this command.
            return command;
        }
    }
}
