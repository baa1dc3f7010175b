/*
 * Inbound error from the server; its "msg" text fills Message.
 */
namespace solnerex.core.platform.websocket.incoming
{
  public class ServerError : TypedMessage
  {

    [ JsonFx.Json.JsonName( "msg" ) ] public string Message;
  }
}
