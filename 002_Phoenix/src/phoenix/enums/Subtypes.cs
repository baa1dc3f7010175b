/*
 * Enumerates the subtype names a card may carry.
 */
namespace phoenix.enums
{
    /// <summary>Card subtypes.</summary>
    public enum Subtypes
    {
        Fast,
        Spell,
        Weapon,
        Relic,
        Curse,
        Cursed,
        Avatar
    }
}
