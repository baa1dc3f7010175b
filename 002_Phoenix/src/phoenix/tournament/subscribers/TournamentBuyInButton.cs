using System.Collections;
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.commands;
using phoenix.analytics;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.data.context;
using phoenix.enums;
using phoenix.command;
using phoenix.events.data;
using phoenix.tournament.command;
using phoenix.tournament.data;
using UnityEngine;
using UnityEngine.UI;
using phoenix.matchmaking;
using phoenix.avatarChoice.commands;
using phoenix.commerce.external;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.localization;

namespace phoenix.tournament.subscribers
{
    [RequireComponent(typeof(Button))]
    public class TournamentBuyInButton : Subscriber<TournamentIDData>
    {
        private Button button;

        [SerializeField]
        [Tooltip("The type of currency the the buy in should use.")]
        private CurrencyTypes currencyType = CurrencyTypes.PhoenixBux;

        protected override void start()
        {
            base.start();
            button = GetComponent<Button>();
        }

        public void BuyIn()
        {
            TournamentBuyInData buyInData = model.GetOne<TournamentBuyInData>();

            int amount = 0;
            //Make sure we actually support buying into this tournament with this currency or else the wallet (correctly)
            //will give us the currency we're not supposed to use.
            if (buyInData.EntryFees.TryGetValue(currencyType, out amount))
            {
                // The wallet is indexed by the currency enum's integer value.
                var playerHasEnough = Finder.FindOrThrow<WalletProvider>().Get((int)currencyType).GetValue() >= amount;
                if (playerHasEnough)
                {
                    //we're immediately buying in, kill the button.
                    button.interactable = false;
                    // The button is re-enabled only through displayErrorAndEnableJoinButton when
                    // the join fails.
                    CommandUtil.Execute(joinTournament(currencyType));
                }
                else if(currencyType == CurrencyTypes.RealCurrency)
				{
					AnalyticsManager.LogSceneChangeMessage($"NotEnoughGems:{model.ID}");					
                    clearAndCreateTournamentContextAsNeeded();
                    Finder.FindOrThrow<GoToExternalProductSuggestion>().ShowExternalProductSuggestion(amount, new GoToLanding(BuyInData.Mode.Event));
                }
            }
            else
            {
                Debug.LogErrorFormat("Attempting to buy in to tournament {0} with currency {1}, which is not supported.",
                    model.ID, currencyType);
			}
        }

        public void Join()
        {
            CommandUtil.Execute(joinTournament(null));
        }

        IEnumerator joinTournament(CurrencyTypes? currencyToUse)
        {
            if (model == null)
            {
                Debug.LogError("Tournament buy-in failed due to missing data.");
                yield break;
            }

            clearAndCreateTournamentContextAsNeeded();

            //Single deck matchmaking logic
            if (!model.Composition.GetOne<TournamentRunData>().AllowDeckSwitching)
            {
                //While the player hasn't joined an event, re-attempt to join again with a new selected deck until
                //they hit the cancel button on the DeckSelect prompt
                bool joinedTournament = false;
                bool cancelledDeckSelect = false;
                // Shown once, before the deck selection loop.
                yield return new PresentPendingAvatarChoice();
                // A failed join shows the error and returns to deck selection. Only a successful
                // entry or cancelling deck selection ends the loop.
                while (!joinedTournament && !cancelledDeckSelect)
                {
                    // Cleared by the success, failure or cancel callback. The loop below waits
                    // until one of them runs.
                    bool joinPending = true;

                    yield return new SelectDeck(GameModes.Event,
                    (SelectDeck select) => 
                    {
                        return new JoinTournament(model.ID, currencyToUse, select)
                            .ThenMaybe(new EnterTournament(model.ID).Then(() => { joinedTournament = true; joinPending = false; }))
                            .OrElse(a => { joinPending = false; return displayErrorAndEnableJoinButton(a.Exception.Message); });
                    },
                    () => new AtomicAction(() => { joinPending = false; cancelledDeckSelect = true; })
                    );

                    while (joinPending)
                    {
                        yield return null;
                    }
                }
            }
            //Multideck matchmaking logic, where there is no deck selection step in between enter and select
            else
            {
                // One attempt with no deck. A failure shows the error and re-enables the button.
                yield return new JoinTournament(model.ID, currencyToUse, null).ThenMaybe(new EnterTournament(model.ID))
                    .OrElse(a => displayErrorAndEnableJoinButton(a.Exception.Message));
            }    
        }

        Command displayErrorAndEnableJoinButton(string errorMessage)
        {
            // Re-enabled so the player can try again after the error prompt.
            button.interactable = true;
            return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(
                (LocalizedString)L.LT("event.joinerror.label", errorMessage), null)).AsCommand();
        }
        

        /// <summary>
        /// Removes any existing tournament context, then creates one for this model's tournament.
        /// Only one context remains afterwards.
        /// </summary>
        void clearAndCreateTournamentContextAsNeeded()
        {
            solnerex.core.data.composition.DataComposition contextComposition = ContextObjectUtil.GetContextObject("TournamentContext");

            //clean up outdated context
            if (contextComposition != null)
            {
                ContextObjectUtil.CleanupContextObject("TournamentContext", true);
            }

            //Create new context data for the targeted tournament. This datapoint will be read by our game observable
            //(SingleMatch.cs) And the game observable will then initiate a game using the right sessionid instead of
            //doing a non-tournament game.
            contextComposition = ContextObjectUtil.CreateContextObject("TournamentContext");
            contextComposition.Add(new TournamentContext(model.ID));
        }
    }
}
