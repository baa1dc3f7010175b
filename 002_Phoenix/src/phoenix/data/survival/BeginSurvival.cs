/*
 * Transaction request that starts survival mode with the chosen deck and totem, expecting a status
 * reply or an error whose localizable text becomes the error message.
 */
using phoenix.commerce.commands;
using phoenix.data.survival.messages;
using phoenix.matchmaking;
using phoenix.commerce;

namespace phoenix.data.survival
{
    public class BeginSurvival : TransactionRequest<SurvivalModeStatus, SurvivalModeError>
    {
        public readonly SelectDeck SelectDeck;

        public BeginSurvival(SelectDeck select)
        {
            SelectDeck = select;
        }

        protected override void sendRequest()
        {
            // Sends the two-argument start message, so the totem goes out together with the deck
            // ID.
            Session.Write( Outgoing.SurvivalModeStart( SelectDeck.SelectedDeck.DeckID, SelectDeck.SelectedTotem ) );
        }

        protected override string getErrorMessage(SurvivalModeError msg)
        {
            return (string)msg.Msg;
        }

        protected override TransactionType transactionType
        {
            get
            {
                return TransactionType.JoinEvent;
            }
        }
    }
}
