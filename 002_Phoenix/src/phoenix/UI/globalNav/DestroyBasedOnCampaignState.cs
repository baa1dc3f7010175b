/*
 * Removes its GameObject at Start, depending on whether the advanced campaign reports the player
 * as still in the tutorial.
 */
using phoenix.advancedCampaign;
using phoenix.demoMode;
using solnerex.core;
using UnityEngine;

namespace phoenix.UI.globalNav
{
    public class DestroyBasedOnCampaignState : MonoBehaviour
    {
        [SerializeField]
        bool destroyIfTutorialFinished;
        [SerializeField]
        bool ignoreInDemoMode;
        [SerializeField]
        bool destroyIfTutorialUnfinished = true;

        private void Start()
        {
            // With ignoreInDemoMode set, demo mode leaves the object in place.
            if (ignoreInDemoMode && DemoMode.Activated) 
            {
                return;
            }
            AdvancedCampaignProvider campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
            if (campaignProvider == null)
            {
                Debug.LogError(this + " requires a CampaignProvider but none is available! Bailing out!");
                return;
            }
            if (destroyIfTutorialUnfinished && campaignProvider.InTutorial)
            {
                // Deactivated first so it disappears at once, because Unity's Destroy takes effect
                // only at the end of the frame.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
            else if (destroyIfTutorialFinished && !campaignProvider.InTutorial)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
}
