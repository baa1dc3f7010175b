/*
 * Keeps the sample-hand button enabled only while the deck being edited passes the sample-hand
 * validator for the selected mode. When clicked, it runs FetchSampleHand as a coroutine, and input
 * stays blocked for as long as the fetch runs. Update revalidates only when the model's
 * in-progress version changes. The isRedraw flag is passed straight to the command.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using solnerex.core.match;
using solnerex.core.input.compositeModule;
using phoenix.data.deck;
using phoenix.data.deck.validation;
using phoenix.matchmaking;
using System.Collections;
using phoenix.DeckEditor.sampleHand.commands;
using solnerex.core.commands;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.input.context;

namespace phoenix.DeckEditor.sampleHand
{
    [RequireComponent(typeof(Button))]
    class SampleHandButton : MonoBehaviour
    {
        [SerializeField]
        private bool isRedraw;

        DeckEditScene editScene;
        DeckValidator sampleHandValidator;
        /// <summary>
        /// Starts at 0, so the first Update validates unless the model's version is also 0.
        /// </summary>
        ulong cachedVersion;

        [SerializeField]
        bool resetInteractableAfterFetch = true;

        private void Start()
        {
            editScene = Finder.FindOrThrow<DeckEditScene>();
            // Starts disabled; it is enabled only by Update's validation.
            GetComponent<Button>().interactable = false;
            sampleHandValidator = DeckValidationFactory.GetSampleHandValidator(editScene.SelectedMode);
        }

        private void Update()
        {
            if (editScene.Model.InProgressVersion != cachedVersion)
            {
                cachedVersion = editScene.Model.InProgressVersion;

                var isValid = sampleHandValidator.Validate(editScene.Model.InProgressPiles);
                GetComponent<Button>().interactable = isValid;
            }
        }

        public void Click()
        {
            StartCoroutine(show());
        }

        IEnumerator show()
        {
            // A blocking context is pushed onto the event system's InputContextManager for the
            // whole fetch and removed afterwards, so no other input is handled while the command
            // runs.
            var blockingInputContext = InputContext.GetBlockingInputContext();
            var inputContextManager = EventSystem.current.GetComponent<InputContextManager>();
            inputContextManager.PushContext(blockingInputContext);
            var button = GetComponent<Button>();
            GetComponent<Button>().interactable = false;

            var cmd = new FetchSampleHand(isRedraw);
            // Steps the command enumerator by hand and yields each step, so Unity waits on
            // whatever the command yields.
            while (cmd.MoveNext())
            {
                yield return cmd.Current;
            }

            inputContextManager.RemoveContext(blockingInputContext);
            // The |= can only turn the button on. When resetInteractableAfterFetch is false, the
            // button stays disabled from the earlier line until Update revalidates on a later
            // version change.
            button.interactable |= resetInteractableAfterFetch;
            if (button.interactable)
            {
                // Selection is only attempted on a button that can be used.
                EventSystem.current.SelectIfAllowed(gameObject);
            }
        }

    }
}
