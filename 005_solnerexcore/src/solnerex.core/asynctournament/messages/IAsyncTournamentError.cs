using solnerex.core.localization;

namespace solnerex.core.asynctournament.messages
{
    /// The server's refusal of a tournament request, with the text that says why.
    public interface IAsyncTournamentError
    {
        LocalizableText Error { get; }
    }
}
