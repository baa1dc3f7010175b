/*
 * Keeps the Button interactable only while every listed InputField has non-empty text. Start wires
 * the listeners and sets the initial state, and the check runs again on each field's value change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI {
	[RequireComponent(typeof(Button))]
	class RequiredInputButton : MonoBehaviour {
		[SerializeField]
		private InputField[] fields;
		private Button button;

		void Start() {
			this.button = this.GetComponent<Button>();
			foreach (var field in fields) {
				field.onValueChanged.AddListener(onChanged);
			}
			updateInteractable();
		}

		void onChanged(string content) {
			updateInteractable();
		}
			
		void updateInteractable() {
			bool isInteractable = true;

			// An empty fields array leaves the button interactable.
			for(int i = 0; i < fields.Length; i++) {
				isInteractable = isInteractable && (!string.IsNullOrEmpty(fields[i].text));
			}

			button.interactable = isInteractable;
		}
	}
}
