using JsonFx.Json;
using solnerex.core.attributes;

namespace solnerex.core.account
{
    /// The player's account as the server sends it: id, user name and attributes.
    public class SerializableAccount
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("username")]
        public string Username;

        [JsonName("attributes")]
        public MutableAttributes Attributes = new MutableAttributes();
    }
}
