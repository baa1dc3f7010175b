using JsonFx.Json;

namespace solnerex.core.wargServer.authentication.platform
{
    /// The platform's token for the account.
    public class PlatformCredentials : ICredentials
    {
        [JsonName("token")] public string Token { get; set; }
    }
}
