/*
 * Switches to the Landing scene and, once the transition finishes, optionally sets the buy-in
 * mode. GoToLanding runs the SceneTransition and chains setBuyInMode after it.
 * GoToLandingBehaviour exposes this as a public method on a MonoBehaviour and passes no mode.
 */
using System.Collections;
using solnerex.core;
using phoenix.data.basic;
using phoenix.events.data;
using phoenix.events.renderers;
using phoenix.UI.globalNav;
using UnityEngine;
using solnerex.core.commands;

namespace phoenix
{
    public class GoToLanding : Command
    {
        private BuyInData.Mode? startingState = BuyInData.Mode.Campaign;

        public GoToLanding(BuyInData.Mode? state = null)
        {
            this.startingState = state;
        }

        protected override IEnumerator execute()
        {
            yield return new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty).Then(setBuyInMode);
        }

        private void setBuyInMode()
        {
            // The mode is set only if a BuyInProvider exists in the new scene and a mode was
            // given. With a null mode, the provider keeps its current mode.
            BuyInProvider buyInProvider;

            if (Finder.TryFind(out buyInProvider) && startingState != null)
            {
                buyInProvider.SetMode(startingState.Value);
            }
        }
    }

    public class GoToLandingBehaviour : MonoBehaviour
    {
        public void GoToLanding()
        {
            CommandUtil.Execute(new GoToLanding());
        }
    }
}
