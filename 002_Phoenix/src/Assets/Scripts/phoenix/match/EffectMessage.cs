namespace phoenix.match
{
    /// An effect the server played in a game (an attack, a stack display, a warcry...), read by its class name as "type".
    public abstract class EffectMessage
    {
    }
}
