using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.demoMode.messages
{
    /// Asks the server to keep an e-mail address given at a demo kiosk; it answers StoreEmailResult.
    [SolnerexJsonMessage]
    public class StoreEmail
    {
        [JsonName("email")]
        public string Email;

        public StoreEmail(string email)
        {
            Email = email;
        }
    }
}
