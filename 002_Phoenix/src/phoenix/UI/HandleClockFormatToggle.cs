/*
 * Keeps a Toggle in step with the 24-hour clock preference: it reads the preference into the
 * toggle on enable and writes changes back without saving.
 */
using UnityEngine;

using phoenix.preferences;

using UnityEngine.UI;

namespace phoenix.UI {
	[RequireComponent(typeof(Toggle))]
	public class HandleClockFormatToggle : MonoBehaviour {

		void OnEnable() {
			GetComponent<Toggle>().isOn = Prefs.Instance.ShouldUse24HourClock.Get().Get();
		}

		public void EventOnToggle(bool toggleValue) {
			Prefs.Instance.ShouldUse24HourClock.SetWithoutSave(toggleValue);
		}

	}
}
