namespace phoenix.enums
{
    /// The game terms a card's hanger names beside its keywords (its KeywordsAndGameTermsHanger): those the match checks
    /// for (Spark, Lifeforce, Entomb) and those KeywordAndGameTermSortOrder orders beside the keywords.
    public enum GameTerms
    {
        Quickdraw,
        Overwhelm,
        Lifesteal,
        Endurance,
        Entomb,
        Spark,
        Lifeforce
    }
}
