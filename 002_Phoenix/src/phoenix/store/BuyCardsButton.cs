/*
 * A button handler that runs a transition to the Collection scene. Only after that transition does
 * it apply ToggleHideUnownedFilter with the serialized flag, which defaults to true.
 */
using solnerex.core.commands;
using phoenix.UI;
using phoenix.UI.globalNav;
using phoenix.animation.commands;
using phoenix.DeckEditor.composition.commands;
using UnityEngine;

namespace phoenix.store
{
    public class BuyCardsButton : MonoBehaviour
    {

        public BuyCardsButton()
        {
        }

        [SerializeField] private bool hideUnownedFilterStatus = true;

        public void OpenCollectionEnableShowAll()
        {
		    // Then chains the filter toggle so it runs after the scene transition.
		    CommandUtil.Execute(
                new SceneTransition(PhxScenes.Collection).Then(
				    new ToggleHideUnownedFilter(hideUnownedFilterStatus)));
        }
    }

}
