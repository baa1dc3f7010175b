/*
 * Polls each frame until its SubscriptionProvider has data. It takes the GameMode from the
 * deck-select context or, failing that, the events context, and picks a localized title for it. It
 * then stores the title as a BasicName composition, which stops further polling. Modes without a
 * title, or a missing GameMode, leave the provider empty, so the lookup is retried next frame.
 */
using solnerex.core.data.composition;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;

namespace phoenix.play.ui
{
    internal class SetQueueTitleDataByGameMode : MonoBehaviour
    {
        private SubscriptionProvider provider;
        private string nameText;

        private void Start()
        {
            provider = GetComponent<SubscriptionProvider>();
        }

        private void Update()
        {
            if (provider.Data != null)
                return;

            nameText = string.Empty;
            GameMode gameMode = getCurrentGameModeContext();
            if (gameMode != null)
            {
                switch (gameMode.Mode)
                {
                    case GameModes.Challenge:
                        nameText = L.LT("dialog.waitforchallenge.body");
                        break;
                    // These five modes share one title; any mode not listed here or under
                    // Challenge leaves the text empty.
                    case GameModes.Casual:
                    case GameModes.Draft:
                    case GameModes.Forge:
                    case GameModes.Gauntlet:
                    case GameModes.Ranked:
                        nameText = L.LT("dialog.searchforopponent.body");
                        break;
                }
            }

            if (!string.IsNullOrEmpty(nameText))
            {
                BasicName titleName = new BasicName(nameText);
                provider.Data = new DataComposition(titleName);
            }
        }

        private GameMode getCurrentGameModeContext()
        {
            // The deck-select context is checked first and the events context only when that
            // lookup returns null.
            GameMode gameMode = ContextObjectUtil.GetContextObjectByComponent<GameMode>("DeckSelectContext");
            if (gameMode == null)
                gameMode = ContextObjectUtil.GetContextObjectByComponent<GameMode>("EventsContext");
            return gameMode;
        }
    }
}
