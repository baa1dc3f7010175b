namespace phoenix.enums
{
    /// <summary>Phases of a match turn, as the server sends them.</summary>
    public enum Phases
    {
        UnInitialized,
        StartGame,
        PlayerTurn,
        MainPhase,
        BattlePhase,
        PreFightStack,
        BlockPhase,
        DuelPhase,
        FightPhase,
        EndPhase,
        Sideboard
    }
}
