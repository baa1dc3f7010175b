/*
 * Server message for a failed avatar change; its text arrives in the JSON field "msg".
 */
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.avatarChoice.messages.incoming
{
    [SolnerexJsonMessage(false)]
    public class PhoenixSetAccountAvatarFailure : NetworkMessageEvent
    {
        [JsonName("msg")]
        public string Message;
    }
}
