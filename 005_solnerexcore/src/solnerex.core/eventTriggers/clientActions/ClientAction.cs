namespace solnerex.core.eventTriggers.clientActions
{
    /// Something the server has the client show or do (an arrow, a popup, an emote...), read by its class name as "type";
    /// RunClientActionCommand runs the command built from it.
    public abstract class ClientAction
    {
    }
}
