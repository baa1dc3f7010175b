using System.Collections;
using System.Linq;
using phoenix.commerce.commands;
using phoenix.commerce.data;
using phoenix.data.sets;
using solnerex.core;
using solnerex.core.archetypes;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    /// The hub of the pack-opening screen: opens the player's packs one at a time (OpenPackCommand puts the cards a pack
    /// gave in the model), and knows whether a card is still face down to reveal before the screen is left.
    [RequireComponent(typeof(OpenPackModel))]
    public class OpenPacksController : MonoBehaviour
    {
        private OpenPackModel model;

        public OpenPackModel Model
        {
            // Fetched on first use; RequireComponent guarantees the component is there.
            get { return model != null ? model : (model = GetComponent<OpenPackModel>()); }
        }

        public bool OpenInProgress { get; private set; }

        public bool HaveCardToReveal { get; set; }

        /// Whether the packs of that set may be opened here: the set is one the game knows.
        public bool CanOpenPackFromSet(int setNumber)
        {
            Set set;
            return Finder.FindOrThrow<SetFiltersProvider>().GetSetFromSetNumber(setNumber, out set);
        }

        /// Opens the pack (one of the set's the player owns) while its animator plays; one opening at a time.
        public void OpeningAPack(ArchetypeID packID, Animator packAnimator, int setNumber)
        {
            // A request is ignored without notice while another pack is opening, when packID is
            // null, or for an unknown set.
            if (OpenInProgress || packID == null || !CanOpenPackFromSet(setNumber))
            {
                return;
            }
            OpenInProgress = true;
            StartCoroutine(open(packID));
        }

        private IEnumerator open(ArchetypeID packID)
        {
            // OpenInProgress stays true until the command finishes, which blocks scrolling and
            // further openings.
            yield return new OpenPackCommand(packID);
            // An empty PresentedItems gives false.
            HaveCardToReveal = Model.PresentedItems.Any(item => !item.GetOne<RevealedComponent>().Revealed);
            OpenInProgress = false;
        }

        /// Turns the cards still face down over and gives the player the time to read them.
        public IEnumerator RevealCardIfNeeded(float waitToReadTime)
        {
            // Returns at once, with no reading pause, when nothing is face down.
            if (!HaveCardToReveal)
            {
                yield break;
            }
            foreach (var item in Model.PresentedItems)
            {
                item.GetOne<RevealedComponent>().Revealed = true;
            }
            HaveCardToReveal = false;
            yield return new WaitForSeconds(waitToReadTime);
        }
    }
}
