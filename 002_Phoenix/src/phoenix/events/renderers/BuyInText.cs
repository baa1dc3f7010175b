/*
 * Sets the required Text to the localized description of the subscribed buy-in's game mode; for
 * example, Draft looks up gameMode.select.Draft.description.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;

namespace phoenix.events.renderers {
	[RequireComponent(typeof(Text))]
	internal sealed class BuyInText : VersionedSubscriber<data.BuyInData> {
		[SerializeField]
		private string locale = "gameMode.select.{0}.description";

		protected override void dirtyUpdate() {
			string format = string.Format(locale, model.GameMode.ToString());
			GetComponent<Text>().text = L.LT(format);
		}
	}
}
