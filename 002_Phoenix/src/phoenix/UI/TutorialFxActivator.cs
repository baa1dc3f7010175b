/*
 * Each frame, turns the effect object on while the campaign provider reports tutorial mode and the
 * selectable is either unset or interactable, and off otherwise. Update relies on Start having
 * found the provider first.
 */
using UnityEngine;
using solnerex.core;
using phoenix.advancedCampaign;
using UnityEngine.UI;

namespace phoenix.ui{
    public class TutorialFxActivator : MonoBehaviour{
        [SerializeField]
        Selectable selectable;

        [SerializeField]
        GameObject fxObject;

        AdvancedCampaignProvider campaignProvider;

        void Start(){
            this.campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
        }

        void Update(){
            bool showFx = this.campaignProvider.InTutorial
                       && (this.selectable == null || selectable.interactable);
            // SetActive is called only when the wanted state differs, so frames with no change
            // leave the object untouched.
            if(this.fxObject.activeSelf != showFx){
                this.fxObject.SetActive(showFx);
            }

        }
    }
}
