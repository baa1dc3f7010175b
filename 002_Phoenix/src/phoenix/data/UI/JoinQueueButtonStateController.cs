/*
 * Enables the join-queue button and its optional effect only when a deck is selected and that
 * deck's validation data marks it client-valid.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using phoenix.data;
using deckbuilder;
using solnerex.core.data.composition;
using solnerex.core.archetypes;
using phoenix.attributes;

namespace phoenix.data.ui
{
    [RequireComponent(typeof(Button))]
    public sealed class JoinQueueButtonStateController : VersionedSubscriber<DeckSelectorModel>
    {
        public GameObject Effect;
        Button button;

        void Awake()
        {
            button = GetComponent<Button>();
            // Starts disabled so nothing can be pressed before the first model update.
            button.interactable = false;

            if (Effect != null)
            {
                Effect.SetActive(false);
            }
        }

        protected override void dirtyUpdate()
        {
            // A null selected deck short-circuits before its validation data is read.
            var buttonState = Model.SelectedDeck != null && Model.SelectedDeck.GetOne<DeckValidationData>().ClientValid;
            button.interactable = buttonState;

            if(Effect != null)
            {
                Effect.SetActive(buttonState);
            }
        }

    }
}
