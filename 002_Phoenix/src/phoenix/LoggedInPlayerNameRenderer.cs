/*
 * Shows the logged-in account's screen name and renders it again whenever the versioned
 * screen-name data changes. Start binds the account's screen-name data as the model and picks up
 * the Text and FreeType text components on the same object. dirtyUpdate then builds the display
 * string: guests get a localized guest label, and other players get name and ID joined by
 * nameFormat.
 */
using solnerex.core;
using solnerex.core.account;
using phoenix.data.social;
using phoenix.account;
using phoenix.DeckEditor;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{

  internal class LoggedInPlayerNameRenderer : VersionedView<ScreenNameData>
  {
    // Private Data Members
    private FreeTypePluginTextArea freetypeText;
    private Text screenNameText;
    [SerializeField] private Text screenNameIdText;
    /// <summary>
    /// Localization key shown to guests in place of a screen name.
    /// </summary>
    private const string GuestUserDisplayName = "guest.profile.userName";

    [SerializeField]
    [Tooltip("The format in which the username should be displayed.")]
    private string nameFormat = "{0}+{1}";

    // Private Implementation
    protected override void Start()
    {
      var account = Finder.FindOrThrow<AccountProvider>().Account;
      Model = account.GetOne<ScreenNameData>();
      screenNameText = GetComponent<Text>();
      freetypeText = GetComponent<FreeTypePluginTextArea>();
      if(screenNameIdText != null)
      {
        // Cleared at start so the ID label shows nothing until the first dirty update fills it.
        screenNameIdText.text = string.Empty;
      }
    }

    protected override void dirtyUpdate()
    {
      var account = Finder.FindOrThrow<AccountProvider>().Account;
      var isGuest = account.IsGuest();
      var displayString = isGuest ? L.LT(GuestUserDisplayName) : string.Format(nameFormat, Model.ScreenName, Model.ScreenNameId);
      if(screenNameText != null)
      {
        // When a separate ID label exists and the player is not a guest, name and ID go to two
        // labels. The method then returns early, so the FreeType text is left unchanged in this
        // case.
        if(screenNameIdText != null && !isGuest)
        {
          screenNameText.text = Model.ScreenName;
          screenNameIdText.text = "+" + Model.ScreenNameId;
          return;
        }
        else
        {
          screenNameText.text = displayString;
        }
      }
      if(freetypeText != null)
      {
        freetypeText.Text = displayString;
      }
    }
  }

} // namespace
