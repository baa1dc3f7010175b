/*
 * Runs the options menu and its sub-panels. Start creates the settings, preferences, glossary,
 * resign-events and EULA panels hidden up front; the feedback panel is created on first request.
 * Each Show method starts showSubDialog, which activates a panel and waits frame by frame until it
 * is inactive, then may log a scene change for analytics. Update watches EventData's PendingQuit
 * and closes the dialog through the close button once it turns true. ShowOptions opens or hides
 * the whole dialog and refuses to open during a tracked drag.
 */
#pragma warning disable 436

using solnerex.core;
using solnerex.core.switchboard;
using solnerex.core.ui;
using solnerex.core.util;
using phoenix.analytics;
using phoenix.data;
using phoenix.data.events;
using phoenix.ui;
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;

namespace phoenix
{
  public class OptionsDialogController : MonoBehaviour
  {
      [SerializeField]
      private GameObject mainDialog;
      [SerializeField]
      private TriggeredInstantiator settingsInstantiator;
      [SerializeField]
      private TriggeredInstantiator preferencesInstantiator;
      [SerializeField]
      private TriggeredInstantiator glossaryInstantiator;
      [SerializeField]
      private TriggeredInstantiator feedbackInstantiator;
      [SerializeField]
      private TriggeredInstantiator resignEventsInstantiator;
      [SerializeField]
      private TriggeredInstantiator eulaURLLocationDisplayInstantiator;
      [SerializeField]
      private WebURL openEULAURL;
      [SerializeField]
      private CloseDialogButton closeDialogButton;
      /// <summary>
      /// When left empty, showSubDialog skips the analytics log entirely.
      /// </summary>
      [SerializeField]
      private string sceneNameForAnalytics = string.Empty;  //Used to log scene change event when dialog closes

      private GameObject preferenceDialog;
      private GameObject glossaryDialog;
      private GameObject settingsDialog;
      private GameObject feedbackDialog;
      private GameObject resignEventsDialog;
      private GameObject eulaDisplayDialog;

      /// <summary>
      /// Compared with SystemInfo.deviceModel; on this model the EULA is shown in the in-app panel
      /// instead of through openEULAURL.
      /// </summary>
      private const string NVidiaShieldTVDeviceModel = "NVIDIA SHIELD Android TV";

      /// <summary>
      /// Last PendingQuit value seen, so CloseDialog fires once on each false-to-true change rather
      /// than every frame.
      /// </summary>
      private bool cachedPendingQuit;
      private phoenix.data.events.EventData eventData;

      private void Start()
      {
         // Every panel here must exist before its Show method runs; a Show call before Start
         // reaches showSubDialog with null and only logs an error.
         settingsDialog = settingsInstantiator.Instantiate();
         settingsDialog.SetActive(false);

         preferenceDialog = preferencesInstantiator.Instantiate();
         preferenceDialog.SetActive(false);

         glossaryDialog = glossaryInstantiator.Instantiate();
         glossaryDialog.SetActive(false);

         resignEventsDialog = resignEventsInstantiator.Instantiate();
         resignEventsDialog.SetActive(false);

         eulaDisplayDialog = eulaURLLocationDisplayInstantiator.Instantiate();
         eulaDisplayDialog.SetActive(false);

         // May stay null, in which case Update never closes the dialog for a pending quit.
         eventData = Finder.TryFind<phoenix.data.events.EventData>();
      }

      private void Update()
      {
         // Example: PendingQuit goes false to true, so the cache becomes true and the dialog
         // closes; while it stays true nothing happens, and a return to false only updates the
         // cache.
         if (eventData != null && cachedPendingQuit != eventData.PendingQuit)
         {
            cachedPendingQuit = eventData.PendingQuit;
            if (cachedPendingQuit)
            {
               closeDialogButton.CloseDialog();
            }
         }
      }

      public void ShowOptions(bool showme)
      {
         // With a dragging tracker present, a request to show becomes a hide while Dragging is
         // true; without one, showme passes through unchanged.
         var sidemovingComp = Finder.TryFind<phoenix.UI.TrackDraggingObjectStatus>();
         if (sidemovingComp != null)
            showme = showme && !sidemovingComp.Dragging;

         // Only the settings and feedback panels are hidden here. The null checks cover feedback
         // never having been created.
         if (!showme)
         {
            if (settingsDialog != null)
               settingsDialog.SetActive(false);
            if (feedbackDialog != null)
               feedbackDialog.SetActive(false);
         }

         gameObject.SetActive(showme);
         mainDialog.SetActive(showme);
      }

      public void ShowPreferences()
      {
         StartCoroutine(showSubDialog(preferenceDialog));
      }

      public void ShowGlossary()
      {
         StartCoroutine(showSubDialog(glossaryDialog));
      }

      public void ShowSettings()
      {
         StartCoroutine(showSubDialog(settingsDialog));
      }

      public void ShowFeedbackDialog()
      {
         // Created once, on demand, and handed a reference back to this controller; later calls
         // reuse the same instance.
         if (feedbackDialog == null)
         {
            feedbackDialog = feedbackInstantiator.Instantiate();
            feedbackDialog.GetComponent<ui.feedback.FeedbackMediator>().OptionsDialog = this;
         }
         StartCoroutine(showSubDialog(feedbackDialog));
      }

      public void ShowResignEventsDialog()
      {
         StartCoroutine(showSubDialog(resignEventsDialog));
      }

      public void ShowEulaDisplay()
      {
        // On every device but that TV model the EULA opens through openEULAURL; there, the in-app
        // display panel is used instead.
        if (canDisplayEULA())
        {
          openEULAURL.OpenURL(L.LT("eula.url.label"));
        }
        else
        {
          StartCoroutine(showSubDialog(eulaDisplayDialog));
        }
      }

      /// <summary>
      /// Shows the sub dialog and waits until it is closed, then logs the scene change
      /// for analytics if the options dialog is still open.
      /// </summary>
      private IEnumerator showSubDialog(GameObject subDialogObject)
      {
         if (subDialogObject == null)
         {
            Debug.LogError("Options dialog tried to open a sub dialog that does not exist.");
            yield break;
         }

         subDialogObject.SetActive(true);
         // activeInHierarchy also turns false if any parent is deactivated, so hiding a parent
         // ends the wait as well.
         while (subDialogObject.activeInHierarchy)
         {
            yield return null;
         }

         //This only logs the sub dialog closed event for analytics if the options dialog is still open
         if (mainDialog != null && mainDialog.activeInHierarchy && !string.IsNullOrEmpty(sceneNameForAnalytics))
         {
            AnalyticsManager.LogSceneChangeMessage(sceneNameForAnalytics, null);
         }
      }

      private static bool canDisplayEULA()
      {
        bool canDisplay = SystemInfo.deviceModel != NVidiaShieldTVDeviceModel;
        return canDisplay;
      }
  }
}
