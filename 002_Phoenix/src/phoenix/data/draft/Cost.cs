namespace phoenix.data.draft
{
    /// The mana cost columns of a draft deck's curve.
    public enum Cost
    {
        Zero,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        SevenPlus
    }
}
