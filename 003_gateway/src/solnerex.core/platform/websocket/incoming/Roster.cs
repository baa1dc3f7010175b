/*
 * Inbound friend list; the "entries" JSON array fills Friends.
 */
namespace solnerex.core.platform.websocket.incoming
{
  public class Roster : TypedMessage
  {
    [ JsonFx.Json.JsonName( "entries" ) ] public RosterEntry[] Friends;

  }
}
