namespace phoenix.enums
{
    /// <summary>Special attack and defend effects, parsed from the server's effect type.</summary>
    public enum CombatEffectType
    {
        killer,
        relicweapon
    }
}
