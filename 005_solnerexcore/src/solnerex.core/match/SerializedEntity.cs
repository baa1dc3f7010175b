using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.attributes;

namespace solnerex.core.match
{
    /// An entity of a game as the server sends it: its id and its parent's (the zone or player holding it; none for the playmat).
    public class SerializedEntity
    {
        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("parentID")]
        public EntityID ParentID;

        [JsonName("owningPlayerID")]
        public AccountID OwningPlayerID;

        [JsonName("attributes")]
        public ReadOnlyAttributes Attributes;
    }
}
