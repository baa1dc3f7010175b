/*
 * Server reply to a ping, reading the "time" field into Time.
 */
namespace solnerex.core.platform.websocket.incoming
{
  public class Pong : TypedMessage
  {
    [ JsonFx.Json.JsonName( "time" ) ] public long Time;

  }
}
