namespace phoenix.utils
{
    /// The entities of a game a scene object may stand for: the playmat, the stack, and each player and zone.
    public enum EntityNames
    {
        Playmat,
        Stack,
        Player1,
        Player1Deck,
        Player1Discard,
        Player1Hand,
        Player1Field,
        Player1ManaPile,
        Player2,
        Player2Deck,
        Player2Discard,
        Player2Hand,
        Player2Field,
        Player2ManaPile
    }
}
