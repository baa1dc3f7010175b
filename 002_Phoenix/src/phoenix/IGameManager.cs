namespace phoenix
{
    /// A game-wide manager behaviour of the boot scene, found through GameManagers.
    public interface IGameManager
    {
    }
}
