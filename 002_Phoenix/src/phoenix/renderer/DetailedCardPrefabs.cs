namespace phoenix.renderer
{
    /// The detailed-card prefabs, one a kind of card (their names complete the prefabs' resource paths).
    public enum DetailedCardPrefabs
    {
        /// <summary>
        /// Each name is the end of a prefab path, so renaming one changes what loads: Unit loads
        /// CardPrefabs/DetailedCards/DetailedUnit.
        /// </summary>
        Unit,
        Spell,
        Item,
        ItemCurseBless,
        Relic,
        RelicCurseBless,
        Energy,
        EnergyAdvanced
    }
}
