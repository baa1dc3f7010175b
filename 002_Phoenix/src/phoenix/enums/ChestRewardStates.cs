namespace phoenix.enums
{
    /// <summary>Chests an event round rewards, from the least; the int + 1 is the round node's prefab index.</summary>
    public enum ChestRewardStates
    {
        Bronze,
        Silver,
        Gold,
        Diamond,
        Forge,
        Gauntlet
    }
}
