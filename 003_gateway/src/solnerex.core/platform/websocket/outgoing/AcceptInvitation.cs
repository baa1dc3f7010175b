/*
 * Outgoing request to accept an invitation, sending the account id as "accountId".
 */
namespace solnerex.core.platform.websocket.outgoing
{
  public class AcceptInvitation : OutgoingWebSocketMessage
  {

    public AcceptInvitation( string accountId ): base( "AcceptInvitation" )
    {
      Body[ "accountId" ] = accountId;
    }

  }
}
