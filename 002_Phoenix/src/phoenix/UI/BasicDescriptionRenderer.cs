/*
 * Copies the subscribed model's Description into the Text on this object each time the model
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

using phoenix.data.common;

namespace phoenix.UI {
	[RequireComponent(typeof(Text))]
	class BasicDescriptionRenderer : Subscriber<DescriptionFromAttribute> {
		protected override void modelChanged() {
			base.modelChanged();
			GetComponent<Text>().text = model.Description;
		}
	}
}
