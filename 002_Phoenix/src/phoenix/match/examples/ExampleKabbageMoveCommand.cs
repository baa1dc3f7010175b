/*
 * Example command for moving a card with a RenderAnimator prefab. Its execute yields break, so
 * running it completes at once, while two private coroutines hold the steps.
 * setupTemporaryPileAndMoveACardToIt animates player 1's first field card to the tester and pins
 * it there with an ExampleStationaryPile. tearDownTempPileAndAnimateBackToPosition needs that
 * pile, removes it and animates the card back. Each coroutine waits until its animator instance is
 * destroyed or disabled.
 */
using solnerex.core;
using solnerex.core.animation;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.eventTriggers.clientActions;
using phoenix.match;
using phoenix.renderer;
using phoenix.renderer.configData;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.match.examples
{
    public class ExampleKabbageMoveCommand : Command
    {
        private ExampleKabbageTester tester;
        private ExampleStationaryPile stationaryPile;

        public ExampleKabbageMoveCommand(ExampleKabbageTester tester)
        {
            this.tester = tester;
        }

        protected override IEnumerator execute()
        {
            yield break;
        }

        private IEnumerator setupTemporaryPileAndMoveACardToIt()
        {
            // The card snapshot is taken before anything changes, which gives the animator its
            // start positions.
            Dictionary<DataComposition, VisibilityConfiguration> startPointAnimationSnapshot = Finder.FindOrThrow<RendererManager>().GetCards(RendererTags.CARD);
            RenderAnimator kabbageInstance = GameObjectUtil.Instantiate(tester.Kabbage, tester.transform);
            // First() throws if player 1's field has no children.
            DataComposition firstChild = Finder.FindOrThrow<AnimationMatchData>().Entities.Player1.Field.Children.First().Composition;
            List<DataComposition> firstChildAsAListBecauseKabbageTakesLists = new List<DataComposition>() { firstChild };
            kabbageInstance.Initialize(startPointAnimationSnapshot, firstChildAsAListBecauseKabbageTakesLists);
            // The pile's updateCards places the card at the tester's transform.
            stationaryPile = tester.gameObject.AddComponent<ExampleStationaryPile>();
            stationaryPile.SnappedCard = firstChild;
            if (kabbageInstance.GetComponent<Animator>().HasProperty(Animator.StringToHash("Ready")))
            {
                kabbageInstance.GetComponent<Animator>().SetBool("Ready", true);
            }

            while (kabbageInstance != null && kabbageInstance.isActiveAndEnabled)
            {
                yield return null;
            }
        }

        private IEnumerator tearDownTempPileAndAnimateBackToPosition()
        {
            DataComposition snappedCard = stationaryPile.SnappedCard;
            // The snapshot is taken before the pile is destroyed, so the start point is the card's
            // pinned position. Destroy itself takes effect at the end of the frame.
            Dictionary<DataComposition, VisibilityConfiguration> startPointAnimationSnapshot = Finder.FindOrThrow<RendererManager>().GetCards(RendererTags.CARD);
            UnityEngine.Object.Destroy(stationaryPile);
            stationaryPile = null;
            RenderAnimator kabbageInstance = GameObjectUtil.Instantiate(tester.Kabbage, tester.transform);
            List<DataComposition> snappedCardAsAListBecauseKabbageTakesLists = new List<DataComposition>() { snappedCard };
            kabbageInstance.Initialize(startPointAnimationSnapshot, snappedCardAsAListBecauseKabbageTakesLists);
            while (kabbageInstance != null && kabbageInstance.isActiveAndEnabled)
            {
                yield return null;
            }
        }


    }
}
