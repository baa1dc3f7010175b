/*
 * Runs a store carousel. At start it drops the founder's pack slide when no founder's packs exist,
 * creates one pip button per remaining slide, and shows the first slide. Each change instantiates
 * the new slide under the fade-in root and moves the previous one under the fade-out root. It
 * destroys the one before that, so at most two slide instances exist at a time. Pips highlight the
 * current index, and IncrementSlideIndex wraps from the last slide back to the first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using phoenix.founderspacks;


namespace phoenix.store
{
    public class SetupStoreCarousel : MonoBehaviour
    {
        [SerializeField, Tooltip ("The list of slide prefabs for the carousel.")]
        private List<GameObject> slides = new List<GameObject> ();

        [SerializeField, Tooltip ("The index of the founder's pack slide; -1 means there is no such slide.")]
        private int foundersPackSlideIndex = -1;

        [SerializeField, Tooltip ("The prefab to instantiate for pips to change slides.")]
        private Button pipPrefab;

        [SerializeField, Tooltip ("The root transform under which to parent the slide that is going to fade in.")]
        private Transform fadeInSlideRoot;

        [SerializeField, Tooltip ("The root transform under which to parent the slide that is going to fade out.")]
        private Transform fadeOutSlideRoot;

        [SerializeField, Tooltip ("The root transform under which to parent the pips.")]
        private Transform pipRoot;

        [SerializeField, Tooltip ("The animator which controls the slide fade in.")]
        private Animator fadeAnimator;

        [SerializeField, Tooltip ("The trigger to set on the fade animator in order to fade the slides.")]
        private string fadeTrigger = string.Empty;

        private readonly List<StoreCarouselPip> pipInstances = new List<StoreCarouselPip> ();

        private GameObject activeSlideInstance;
        private GameObject lastActiveSlideInstance;

        private int currentSlideIndex;

        private void Start ()
        {
            // Removed before the pips are made, so pip count and indices match the remaining
            // slides, and later slides shift down by one.
            if (!FoundersPackUtil.HaveFoundersPacks() && foundersPackSlideIndex >= 0 && foundersPackSlideIndex < slides.Count)
            {
                slides.RemoveAt (foundersPackSlideIndex);
            }

            for (var i = 0; i < slides.Count; i++)
            {
                var pip = Instantiate (pipPrefab, pipRoot, false);

                // Copied on each pass so each listener captures its own index rather than the
                // shared loop variable, which would end at slides.Count.
                var pipIndex = i;

                pip.onClick.AddListener (delegate { setSlideIndex (pipIndex); });

                pipInstances.Add (pip.GetComponent<StoreCarouselPip> ());
            }

            if (slides.Count > 0)
            {
                setSlideIndex (0);
            }
        }

        public void IncrementSlideIndex ()
        {
            var index = currentSlideIndex + 1;

            // Wraps after the last slide: with 3 slides, index 2 advances to 0.
            if (index >= slides.Count)
            {
                index = 0;
            }

            // Prevents a change when there are no slides, where index 0 would be out of range.
            if (index < slides.Count)
            {
                setSlideIndex (index);
            }
        }

        private void setSlideIndex (int slideIndex)
        {
            if (slideIndex < 0 || slideIndex >= slides.Count)
            {
                Debug.LogErrorFormat ("Trying to set store carousel slide index to {0}, which is out of range.", slideIndex);

                return;
            }

            // The slide that was fading out is destroyed now, before the current slide takes its
            // place under the fade-out root.
            if (lastActiveSlideInstance != null)
            {
                Destroy (lastActiveSlideInstance);
            }

            if (activeSlideInstance != null)
            {
                lastActiveSlideInstance = activeSlideInstance;

                lastActiveSlideInstance.transform.SetParent (fadeOutSlideRoot, false);
            }

            activeSlideInstance = Instantiate (slides [slideIndex], fadeInSlideRoot, false);

            if (fadeAnimator != null)
            {
                fadeAnimator.SetTrigger (fadeTrigger);
            }
            else
            {
                // Without an animator, the outgoing slide is hidden at once by disabling the
                // fade-out root.
                fadeOutSlideRoot.gameObject.SetActive (false);
            }

            for (var i = 0; i < pipInstances.Count; i++)
            {
                pipInstances [i].SetActivePip (i == slideIndex);
            }

            // Recorded only after a valid change, so IncrementSlideIndex always steps from the
            // slide on screen.
            currentSlideIndex = slideIndex;
        }
    }
}
