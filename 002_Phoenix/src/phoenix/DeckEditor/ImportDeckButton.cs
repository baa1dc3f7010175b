/*
 * A Unity button that keeps the selected import source and, on click, asks the DeckSelectView
 * found in Awake to import from the clipboard, a draft or Forge. The Set methods only change the
 * selection; ButtonClicked acts on whichever one was set last.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.deckEditor
{
    public class ImportDeckButton : MonoBehaviour
    {
        public enum ImportType
        {
            Clipboard,
            Draft,
            Forge
        }
		/// <summary>
		/// Serialized, so the starting source can be chosen in the Inspector.
		/// </summary>
		[SerializeField]
		private ImportType currentImportType;
		private DeckSelectView deckSelectView;

        private void Awake()
		{
			deckSelectView = Finder.FindOrThrow<DeckSelectView>();
        }

        public void ButtonClicked()
        {
            switch (currentImportType)
            {
                case ImportType.Clipboard:
					deckSelectView.ImportDeckFromClipboard();
                    break;
                case ImportType.Draft:
					deckSelectView.ImportDraftDeck();
                    break;
                case ImportType.Forge:
					deckSelectView.ImportForgeDeck();
                    break;
                default:
                    break;
            }
        }

        public void SetClipboard()
        {
            currentImportType = ImportType.Clipboard;
        }

        public void SetForge()
        {
            currentImportType = ImportType.Forge;
        }

        public void SetDraft()
        {
            currentImportType = ImportType.Draft;
        }

    }
}
