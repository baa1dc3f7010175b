/*
 * Runs once on Start and activates the element only when three things hold: EventData is found,
 * its subscription data has no BuyInData, and its model's mode is one of the configured modes.
 * With an empty modes array, the element stays hidden.
 */
using System.Linq;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data.events;
using phoenix.enums;

namespace phoenix.events {

	internal class EnableForEventData : MonoBehaviour {
		[SerializeField]
		private GameObject element = null;
		[SerializeField]
		private GameModes[] modes = new GameModes[0];

		private void Start() {
			var eventData = Finder.TryFind<EventData>();
			var enable = eventData != null && !eventData.GetComponent<SubscriptionProvider>().Data.Has<events.data.BuyInData>() && modes.Contains(eventData.Model.Mode);
			element.SetActive(enable);
		}
	}
}
