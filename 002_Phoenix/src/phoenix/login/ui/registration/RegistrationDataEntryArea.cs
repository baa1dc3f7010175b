/*
 * Wraps a registration text field. It exposes the entered text, lets callers replace it, and
 * assigns a data composition to the required SubscriptionProvider.
 */
using UnityEngine;
using solnerex.core.data.composition;
using UnityEngine.UI;

namespace phoenix.login.ui.registration{
	[RequireComponent(typeof(SubscriptionProvider))]
	public class RegistrationDataEntryArea :MonoBehaviour{
		public SubscriptionProvider SubscriptionProvider{
			get{
				return GetComponent<SubscriptionProvider>();
			}
		}
		[SerializeField]
		InputField InputField;
		void Start ()
		{
			// When no field is assigned in the Inspector, the first InputField among the children
			// is used.
			if(InputField == null)
				InputField = GetComponentInChildren<InputField>();
		}
		public string EnteredText
		{
			get
			{
				// Returns null, not an empty string, when no field was found.
				if(InputField == null)
					return null;
				return InputField.text;
			}
		}
		public void InitDataComposition(DataComposition initData)
		{
			this.SubscriptionProvider.Data = initData;
		}
		public void SetText(string text)
		{
			this.InputField.text = text;
		}
	}
}
