namespace solnerex.core.platform.websocket.incoming
{
    /// A player on the roster: a friend, or an invitation sent or received.
    public class RosterEntry : TypedMessage
    {
        public const string Friend = "friend";
        public const string Sent = "sent";
        public const string Received = "received";

        [ JsonFx.Json.JsonName( "accountId" ) ] public string AccountId;
        [ JsonFx.Json.JsonName( "username" ) ] public string Username;
        /// <summary>
        /// Meant to match one of the constants above; any other string passes through as it is.
        /// </summary>
        [ JsonFx.Json.JsonName( "status" ) ] public string Status;
    }
}
