namespace phoenix.audio.commands
{
    /// The moment of an ability's effect a card's sound belongs to.
    public enum CardVOAudioType
    {
        AbilitySource,
        AbilityProjectile,
        AbilityResolution,
    }
}
