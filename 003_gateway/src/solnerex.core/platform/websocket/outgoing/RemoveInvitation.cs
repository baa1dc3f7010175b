/*
 * Outgoing request to remove an invitation, sending the name as "username".
 */
namespace solnerex.core.platform.websocket.outgoing
{
  public class RemoveInvitation : OutgoingWebSocketMessage
  {

    public RemoveInvitation( string username ): base( "RemoveInvitation" )
    {
      Body[ "username" ] = username;
    }

  }
}
