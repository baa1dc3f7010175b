using JsonFx.Json;

namespace solnerex.core.platform.authentication
{
    /// The platform's token for a signed-in account.
    public class PlatformToken
    {
        [JsonName("username")] public string Username;
        [JsonName("token")] public string Value;

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(Value);
        }
    }
}
