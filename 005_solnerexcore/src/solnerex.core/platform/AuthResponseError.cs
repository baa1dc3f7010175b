using JsonFx.Json;

namespace solnerex.core.platform
{
    /// Why the platform refused to sign an account in.
    public class AuthResponseError
    {
        [JsonName("code")] public int Code;
        [JsonName("text")] public string Text;
        [JsonName("locKey")] public string LocKey;
        [JsonName("infoUrl")] public string InfoUrl;
    }
}
