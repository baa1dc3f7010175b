using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.account.messages
{
    /// Asks the server to give the account a new screen name; it answers AccountPropertiesUpdated or PhoenixScreenNameError.
    [SolnerexJsonMessage]
    public class PhoenixSetScreenName
    {
        [JsonName("screenName")]
        public readonly string ScreenName;

        public PhoenixSetScreenName(string screenName)
        {
            ScreenName = screenName;
        }
    }
}
