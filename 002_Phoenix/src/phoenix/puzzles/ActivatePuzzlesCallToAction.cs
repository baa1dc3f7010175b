/*
 * Shows the puzzle call-to-action objects when the intro campaigns are done, no puzzle is complete
 * and the seen flag is unset, then sets the flag so later Starts hide them.
 */
using solnerex.core;
using solnerex.core.settings.playerPrefs;
using solnerex.core.settings.serverSettings;
using phoenix.advancedCampaign;
using phoenix.preferences;
using phoenix.util;
using UnityEngine;

namespace phoenix.puzzles
{
/// <summary>
/// Activate objects associated with the puzzle call to action if applicable.
/// </summary>
public class ActivatePuzzlesCallToAction : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The object to activate for the puzzles CTA.")]
    private GameObject[] puzzlesCallToActionObjects = new GameObject[0];

    private void Start()
    {
        bool showCallToAction =
            Finder.FindOrThrow<AdvancedCampaignProvider>().IntroCampaignsComplete &&
            !Finder.FindOrThrow<PuzzleProvider>().AnyPuzzlesCompleted() &&
            !Prefs.Instance.HasSeenPuzzlesCallToAction;

        // Objects are set inactive when the condition fails, so their state in the scene does not
        // matter.
        puzzlesCallToActionObjects.ForEach(a => a.SetActive(showCallToAction));

        if (showCallToAction)
        {
            Prefs.Instance.HasSeenPuzzlesCallToAction.Set(true);
        }
    }
}

}
