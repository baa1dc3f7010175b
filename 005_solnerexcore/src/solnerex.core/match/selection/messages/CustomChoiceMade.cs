using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The player's answer to a CustomChoiceRequired: the number of the option chosen.
    [SolnerexJsonMessage]
    public class CustomChoiceMade : NetworkMessageEvent
    {
        public CustomChoiceMade(GameID gameID, int counter, int choice)
        {
            GameID = gameID;
            Counter = counter;
            Choice = choice;
        }

        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("counter")]
        public int Counter;

        [JsonName("choice")]
        public int Choice;
    }
}
