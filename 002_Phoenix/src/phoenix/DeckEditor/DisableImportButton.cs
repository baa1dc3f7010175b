/*
 * At start, sets the Button's interactable state from the DeckSelectView check that matches the
 * configured import type. Any other import type leaves the button unchanged. The state is not
 * refreshed later.
 */
using phoenix.deckEditor;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor
{
    [RequireComponent(typeof (Button))]
    class DisableImportButton : MonoBehaviour
    {
        [SerializeField] private ImportDeckButton.ImportType currentImportType;

        private void Start()
        {
            // FindOrThrow throws if no DeckSelectView exists when this starts.
            DeckSelectView deckView = solnerex.core.Finder.FindOrThrow<DeckSelectView>();
            Button button = GetComponent<Button>();
            switch (currentImportType)
            {
                case ImportDeckButton.ImportType.Draft:
                     button.interactable = deckView.CanImportDraftDeck();
                    break;
                case ImportDeckButton.ImportType.Forge:
                    button.interactable = deckView.CanImportForgeDeck();
                    break;
            }
        }
    }
}
