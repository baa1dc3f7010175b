/*
 * Outgoing request to block a user, sending the name as "username".
 */
namespace solnerex.core.platform.websocket.outgoing
{
  public class Block : OutgoingWebSocketMessage
  { 
    public Block( string username ): base( "Block" )
    {
      Body[ "username" ] = username;
    }

  }
}
