using JsonFx.Json;

namespace solnerex.core.wargServer.authentication
{
    /// The server's answer to an authentication: succeeded, or refused (Failure) or not checked (Error), with the reason.
    public class Authentication
    {
        [JsonName("succeeded")] public bool Succeeded;
        [JsonName("failure")] public Problem Failure;
        [JsonName("error")] public Problem Error;

        public class Problem
        {
            [JsonName("reason")] public string Reason;
        }

        public static Authentication Errored(string reason)
        {
            return new Authentication { Error = new Problem { Reason = reason } };
        }
    }
}
