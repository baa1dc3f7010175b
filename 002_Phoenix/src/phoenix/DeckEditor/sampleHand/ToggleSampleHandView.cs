/*
 * Drives the sample-hand toggle. Turning it on fades the expanded view out, flags the deck edit
 * scene animator as sample-hand active and calls SampleHandOnSelect to show a hand. Turning it off
 * fades the view back in, clears the flag and sets the provider's Showing to false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.sampleHand
{
    public class ToggleSampleHandView : MonoBehaviour
    {
        [SerializeField] private Animator deckEditSceneAnimator;
        [SerializeField] private Animator expandedViewAnimator;
        [SerializeField] private SampleHandProvider sampleHandProvider;
        [SerializeField] private SampleHandOnSelect sampleHandOnSelect;

        private Toggle toggle;
        private const string SAMPLE_HAND_ACTIVE_PARAM = "SampleHandActive";
        private const string FADE_IN_PARAM = "FadeIn";
        private const string FADE_OUT_PARAM = "FadeOut";

        void Start()
        {
            // Expects a Toggle on the same GameObject; the listener is added in Start, so value
            // changes before Start are not handled.
            toggle = GetComponent<Toggle>();

            toggle.onValueChanged.AddListener(onChanged);
        }

        void onChanged(bool isOn)
        {
            string fadeParam = isOn ? FADE_OUT_PARAM : FADE_IN_PARAM;
            expandedViewAnimator.SetTrigger(fadeParam);
            deckEditSceneAnimator.SetBool(SAMPLE_HAND_ACTIVE_PARAM, isOn);

            if (!isOn)
            {
                sampleHandProvider.Showing = false;
            }
            else
            {
                sampleHandOnSelect.Event_SampleHand();
            }
        }
    }
}
