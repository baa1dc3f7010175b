using JsonFx.Json;
using solnerex.core.wargServer.authentication;

namespace solnerex.core.networking.wargServer.authentication.gas
{
    /// The GAS publisher's user id and token, given on the command line.
    public class GASCredentials : ICredentials
    {
        public GASCredentials(long userID, string token)
        {
            UserID = userID;
            Token = token;
        }

        [JsonName("userId")] public long UserID { get; private set; }
        [JsonName("token")] public string Token { get; private set; }
    }
}
