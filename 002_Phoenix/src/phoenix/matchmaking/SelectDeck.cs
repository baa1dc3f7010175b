using System;
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.UI.globalNav;

namespace phoenix.matchmaking
{
    /// Shows the deck select screen for a game mode and waits for the player's deck (and totem), then runs what follows
    /// with them; leaving the screen without a deck runs the cancel step instead.
    public class SelectDeck : Command
    {
        public const string ContextName = "DeckSelectContext";

        private readonly GameModes mode;
        private readonly Func<SelectDeck, IEnumerator> onSelected;
        private readonly Func<IEnumerator> onCancelled;
        private bool interrupted;

        public SelectDeck(GameModes mode, Func<SelectDeck, IEnumerator> onSelected, Func<IEnumerator> onCancelled = null)
        {
            this.mode = mode;
            this.onSelected = onSelected;
            this.onCancelled = onCancelled;
        }

        /// Asks again, as the given selection did (after a failed request with that deck).
        public SelectDeck(SelectDeck previous) : this(previous.mode, previous.onSelected, previous.onCancelled)
        {
        }

        public DeckComponent SelectedDeck { get; private set; }

        public ArchetypeID SelectedTotem { get; private set; }

        public SerializableDeck GetSerializedDeck()
        {
            return SelectedDeck.ToSerializableDeck();
        }

        /// Stops waiting for the player: the screen is left for another reason, and nothing follows.
        public void Interrupted()
        {
            interrupted = true;
        }

        protected override IEnumerator execute()
        {
            ContextObjectUtil.CleanupContextObject(ContextName, false);
            DataComposition context = ContextObjectUtil.CreateContextObject(ContextName);
            context.Add(new GameMode { Mode = mode });
            var selection = context.Add(new SelectedDeck());
            var totem = context.Add(new SelectedTotem());

            if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.GameDeckSelect)
            {
                yield return new SceneTransition(PhxScenes.GameDeckSelect);
            }

            while (!selection.SelectionMade && !interrupted && PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect)
            {
                yield return null;
            }

            if (!interrupted)
            {
                SelectedDeck = selection.Deck;
                SelectedTotem = totem.Totem;
                IEnumerator next = SelectedDeck != null ? onSelected(this) : onCancelled != null ? onCancelled() : null;
                if (next != null)
                {
                    yield return next;
                }
            }

            if (ContextObjectUtil.GetContextObject(ContextName) == context)
            {
                ContextObjectUtil.CleanupContextObject(ContextName, false);
            }
        }
    }
}
