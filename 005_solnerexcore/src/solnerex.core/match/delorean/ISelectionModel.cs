using solnerex.core.match.messages;

namespace solnerex.core.match.delorean
{
    /// A model that takes each game message as it arrives, ahead of the animations, so the player selects from the game's true state.
    public interface ISelectionModel
    {
        bool Initialized { get; }

        void Initialize(SerializedGameState state);

        void Apply(IGameMessage message);
    }
}
