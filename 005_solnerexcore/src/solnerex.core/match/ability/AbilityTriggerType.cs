namespace solnerex.core.match.ability
{
    /// How an ability comes into play: activated by its owner's player, or on a kill.
    public enum AbilityTriggerType
    {
        ACTIVATED,
        KILLER
    }
}
