/*
 * JSON shape with a single username field.
 */
using JsonFx.Json;

namespace phoenix.profile.messages.incoming
{
    [System.Serializable]
    public class MatchParticipant
    {
        [JsonName("username")]
        public string Username;
    }
}
