/*
 * Starts a sample hand fetch on an event and ignores repeats while one is running. It blocks input
 * during the fetch, then reselects this object if it is still interactable.
 */
using solnerex.core.input.compositeModule;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using solnerex.core.input.context;
using phoenix.DeckEditor.sampleHand.commands;

namespace phoenix.DeckEditor.sampleHand
{
	class SampleHandOnSelect : MonoBehaviour
	{
		[SerializeField]
		bool isRedraw;

		Selectable selectable;

		bool gettingHandSample = false;

		void Start()
		{
			selectable = GetComponent<Selectable>();
		}

		public void Event_SampleHand()
		{
			if (!gettingHandSample)
			{
				gettingHandSample = true;
				StartCoroutine(getSampleHand());
			}
		}

		private IEnumerator getSampleHand()
		{
			var blockingInputContext = InputContext.GetBlockingInputContext();
			var inputContextManager = EventSystem.current.GetComponent<InputContextManager>();

			inputContextManager.AddContext(blockingInputContext);
			yield return new FetchSampleHand(isRedraw);
			// The blocking context is removed only after the fetch command has finished, whether
			// or not a hand arrived.
			inputContextManager.RemoveContext(blockingInputContext);

			if (selectable.interactable)
			{
				EventSystem.current.SelectIfAllowed(gameObject);
			}

			gettingHandSample = false;
		}
	}
}
