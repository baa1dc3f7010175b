/*
 * Mirrors the sideboard choice's going-first flag into an animator bool every frame and lets the
 * player flip it with Toggle.
 */
using UnityEngine;
using solnerex.core.match.selection;
using solnerex.core;
using phoenix.selection.node;

namespace phoenix.match.sidedeck
{
    public class GoFirstToggle: MonoBehaviour
    {
        [SerializeField]
        private Animator toggleAnim;
        private Selection selection;
        private bool goFirst;
        [SerializeField]
        private string boolAnimName = "toggleOn";

        private void Start()
        {
            selection = Finder.FindOrThrow<Selection>();
        }
  
        private void Update()
        {
            ISideboardChoice m = selection.CurrentChoice as ISideboardChoice;
            if (m != null)
            {
                // Once deactivated, this object's Update no longer runs, so it stays hidden until
                // something reactivates it.
                if (!m.CanChooseOrder)
                    gameObject.SetActive(false);

                goFirst = m.GoingFirst;
                toggleAnim.SetBool(boolAnimName, goFirst);
            }
        }

        public void Toggle()
        {
            ISideboardChoice m = (ISideboardChoice)selection.CurrentChoice;
            // Requests the opposite of the value last mirrored in Update.
            m.ChooseTurnOrder(!goFirst);
        }
    }
}
