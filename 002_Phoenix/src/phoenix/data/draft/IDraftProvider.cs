using solnerex.core.archetypes;

namespace phoenix.data.draft
{
    /// Keeps the DraftData of one draft mode (draft, forge) from the server's draft states and sends the player's picks.
    public interface IDraftProvider
    {
        /// <summary>
        /// DraftModeProvider reads this once, after Init, and adds its own components to it.
        /// </summary>
        DraftData Data { get; }

        /// Takes up the draft's current state, if the server has sent one.
        void Init();

        /// Sends the pick of a card of the current offer; false when it cannot be sent.
        bool Pick(ArchetypeID selectedCard);

        /// Stops following the server's draft states.
        void Kill();
    }
}
