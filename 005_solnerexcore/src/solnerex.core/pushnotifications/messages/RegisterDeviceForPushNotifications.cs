using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.pushnotifications.messages
{
    /// Tells the server the device's push registration id with the push provider that issued it.
    [SolnerexJsonMessage]
    public class RegisterDeviceForPushNotifications
    {
        [JsonName("provider")]
        public string Provider;

        [JsonName("registrationID")]
        public string RegistrationID;

        public RegisterDeviceForPushNotifications(string provider, string registrationID)
        {
            Provider = provider;
            RegistrationID = registrationID;
        }
    }
}
