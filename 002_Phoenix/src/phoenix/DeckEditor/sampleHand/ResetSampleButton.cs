/*
 * Hides the sample hand by clearing the Showing flag on the scene's SampleHandProvider when this
 * button is clicked.
 */
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.sampleHand
{
    [RequireComponent(typeof(Button))]
    class ResetSampleButton : MonoBehaviour
    {
        public void Click()
        {
            Finder.FindOrThrow<SampleHandProvider>().Showing = false;
        }
    }
}
