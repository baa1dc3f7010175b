/*
 * Drives the info and delete-confirmation dialogs of the deck selection screen. Other code fills
 * and opens them through the display methods and hides both with CloseAllDialogs. From Awake until
 * destruction it also listens on the session for failed deck deletions, and shows an info dialog
 * that names the currently selected deck.
 */
using solnerex.core;
using solnerex.core.data;
using solnerex.core.deck;
using solnerex.core.deck.messages;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor
{

  public class DeckSelectDialogRenderer : MonoBehaviour
  {
    // Public Data Members
    public Text InfoHeader;
    public Text InfoBody;
    public DeckSelectView DeckSelectView;
    public GameObject InfoDialog;
    public Text DeleteConfirmHeader;
    public Text DeleteConfirmBody;
    public GameObject DeleteConfirmDialog;

    // Private Data Members
    private SessionProvider session;

    // Public API
    public DeckSelectDialogRenderer()
    { }

    private void Awake()
    {
      Finder.TryFind(out session);
      session.AddListener<DeleteDeckFailed>(handle);
    }

    private void OnDestroy()
    {
      // Skipped when no session was found in Awake.
      if (session != null)
      { session.RemoveListener<DeleteDeckFailed>(handle);}
    }

    // Private Implementation
    private void handle(DeleteDeckFailed msg)
    {
      InfoHeader.text = L.LT("deckbuilder.deletedeck.failed.header");
      // The deck name is passed to the localization lookup as its argument; the view is cast to
      // its subscriber type to reach the selector model's selected deck.
      InfoBody.text = string.Format(L.LT("deckbuilder.deletedeck.failed.body", ((Subscriber<deckbuilder.DeckSelectorModel>)DeckSelectView).Model.SelectedDeck.GetOne<DeckNameData>().Name));
      InfoDialog.SetActive(true);
    }

    public void DisplayDeleteConfirmDialog(string headerText, string bodyString)
    {
      DeleteConfirmHeader.text = headerText;
      DeleteConfirmBody.text = bodyString;
      DeleteConfirmDialog.SetActive(true);
    }

    /// <summary>
    /// Sets the Text for the InfoHeader and the InfoBody then activates the InfoDialog gameobject
    /// </summary>
    public void DisplayInfoDialog(string headerText, string bodyString)
    {
      InfoHeader.text = headerText;
      InfoBody.text = bodyString;
      InfoDialog.SetActive(true);
    }

    public void CloseAllDialogs()
    {
      // Hides both dialogs whichever one is open.
      DeleteConfirmDialog.SetActive(false);
      InfoDialog.SetActive(false);
    }
  }

} // namespace
