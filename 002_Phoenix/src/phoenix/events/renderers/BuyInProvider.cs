/*
 * Publishes a DataComposition through the required SubscriptionProvider. Start installs an empty
 * BuyInData with GameModes.None. Each SetMode replaces the whole composition with a new one built
 * for the chosen mode.
 */
using UnityEngine;
using solnerex.core.data.composition;
using phoenix.Draft.datacomponents;
using phoenix.data;
using phoenix.data.events.renderer;
using phoenix.enums;
using phoenix.events.data;

namespace phoenix.events.renderers {
	[RequireComponent(typeof(SubscriptionProvider))]
	internal class BuyInProvider : MonoBehaviour {
		private SubscriptionProvider provider;
		private GameModeData gameMode;

		private void Start() {
			provider = GetComponent<SubscriptionProvider>();
			gameMode = new GameModeData(GameModes.None);
			provider.Data = new DataComposition(
				new BuyInData(), new EnterEventsData(), gameMode
			);
		}

		public void SetMode(BuyInData.Mode mode) {

			// For Casual or Ranked, assigning BuyInMode also sets the PVP queue, which writes the
			// choice to preferences.
			var model = new BuyInData {
				BuyInMode = mode,
			};
			var enterEvent = new EnterEventsData();
			var data = new DataComposition(model, enterEvent, new GameModeData(model.GameMode));
			// Every mode except Event also gets an EventRank for its translated game mode.
			if(mode != BuyInData.Mode.Event) {
				data.Add(new EventRank(model.GameMode));
			}
			provider.Data = data;
		}

		/// <summary>
		/// Reads the current composition, so Start must already have set provider.
		/// </summary>
		public BuyInData.Mode? GetMode() {
			return provider.Data.GetOne<BuyInData>().BuyInMode;
		}
	}
}
