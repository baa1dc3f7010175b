using JsonFx.Json;
using solnerex.core.asynctournament.messages;
using solnerex.core.data.JSON;
using solnerex.core.localization;

namespace solnerex.core.asynctournament.commands
{
    /// The server's refusal of a claim, with the text that says why.
    [SolnerexJsonMessage(false)]
    public class ClaimAsyncTournamentRewardError : NetworkMessageEvent, IAsyncTournamentError
    {
        [JsonName("error")]
        public LocalizableText ErrorText;

        public LocalizableText Error
        {
            get { return ErrorText; }
        }
    }
}
