namespace phoenix.enums
{
    /// <summary>Effects suppressed on a card in play; their names are also the animator parameters.</summary>
    public enum SuppressEffects
    {
        Silenced,
        CannotFly
    }
}
