/*
 * Binds a preferences panel's toggles to stored player preferences. init copies stored values into
 * the toggles on Start and again on Cancel, and OnEnable refreshes only the deckbuilding and
 * spectating toggles. Save writes every toggle back, sends the spectating choice to the session
 * and hides the panel. Cancel reloads the stored values, reopens the options dialog and hides the
 * panel. The advanced deckbuilding toggle is stored inverted, as a "disable" preference.
 */
using solnerex.core;
using solnerex.core.session;
using solnerex.core.settings.playerPrefs.definitions;
using phoenix.match.messages.outgoing;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
  public class GameplayPreferences : MonoBehaviour
  {
    [SerializeField]
    Toggle smartAutopassToggle;
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs( "manaWizardToggle" )]
    Toggle advancedDeckbuildingToggle;
    [SerializeField]
    Toggle shouldTargetArrowSnapToggle;
    [SerializeField]
    Toggle disableHotkeyToggle;
    [SerializeField]
    Toggle enableGamepadSupport;
    [SerializeField]
    Toggle totemInteractionToggle;
    [SerializeField]
    Toggle forceDesktopPlaymatToggle;
    [SerializeField]
    Toggle allowSpectatingToggle;

    OptionsDialogController _optionsDialog;

    /// <summary>
    /// Looked up with a scene search on first use and cached afterwards, so only the first Cancel
    /// pays for the search.
    /// </summary>
    OptionsDialogController optionsDialog
    {
      get
      {
        if ( _optionsDialog == null )
        {
          _optionsDialog = FindObjectOfType<OptionsDialogController>();
        }
        return _optionsDialog;
      }
    }

    void Start()
    {
      init();
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so init then overwrites these two
    /// toggles with the same stored values.
    /// </summary>
    void OnEnable()
    {
      updateContextualToggles();
    }

    public void Save()
    {
      Prefs.Instance.SmartAutoPass.Set( smartAutopassToggle.isOn );
      // Stored inverted: a toggle that is on saves DisableAdvancedDeckBuilder as false.
      Prefs.Instance.DisableAdvancedDeckBuilder.Set( !advancedDeckbuildingToggle.isOn );
      Prefs.Instance.ShouldTargetingArrowSnap.Set( shouldTargetArrowSnapToggle.isOn );
      Prefs.Instance.MuteTickle.Set( totemInteractionToggle.isOn );
      Prefs.Instance.ForceDesktopPlaymatOnPhone.Set( forceDesktopPlaymatToggle.isOn );
      Prefs.Instance.DisableHotKeys.Set( disableHotkeyToggle.isOn );
      Prefs.Instance.EnableGamepadSupport.Set( enableGamepadSupport.isOn );
      Prefs.Instance.IsObservable.Set( allowSpectatingToggle.isOn );

      // Sent after the local preference is set, so the session receives the value that was just
      // saved.
      Finder.FindOrThrow<SessionProvider>().Write( new SetObservableStatus( allowSpectatingToggle.isOn ) );

      gameObject.SetActive( false );
    }

    public void Cancel()
    {
      // Reloading from preferences throws away any toggle changes made since the last Save, so the
      // next opening shows the stored state.
      this.init();
      optionsDialog.ShowOptions( true );
      gameObject.SetActive( false );
    }

    void init()
    {
      smartAutopassToggle.isOn = Prefs.Instance.SmartAutoPass.Get().Get();
      advancedDeckbuildingToggle.isOn = !Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get();
      shouldTargetArrowSnapToggle.isOn = Prefs.Instance.ShouldTargetingArrowSnap.Get().Get();
      totemInteractionToggle.isOn = Prefs.Instance.MuteTickle;
      forceDesktopPlaymatToggle.isOn = Prefs.Instance.ForceDesktopPlaymatOnPhone;
      disableHotkeyToggle.isOn = Prefs.Instance.DisableHotKeys;
      enableGamepadSupport.isOn = Prefs.Instance.EnableGamepadSupport;
      allowSpectatingToggle.isOn = Prefs.Instance.IsObservable;
    }

    void updateContextualToggles()
    {
      // Kept the same as the matching lines in init, so the inversion must stay in step with Save.
      advancedDeckbuildingToggle.isOn = !Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get();
      allowSpectatingToggle.isOn = Prefs.Instance.IsObservable;
    }
  }
}
