/*
 * Outgoing request to invite a user, sending the name as "username".
 */
namespace solnerex.core.platform.websocket.outgoing
{
  public class CreateInvitation : OutgoingWebSocketMessage
  {

    public CreateInvitation( string username ): base( "CreateInvitation" )
    {
      Body[ "username" ] = username;
    }

  }
}
