using UnityEngine;

namespace phoenix.commerce.external
{
	/// <summary>
	/// Defines the visual state of blocked input when external products.
	/// This effectively represents the lifetime of an external product transaction.
	/// </summary>
	public class ExternalProductPurchaseInputBlocker : MonoBehaviour
	{
		/// <summary>The game object representing the input shield.</summary>
		[SerializeField]
		[Tooltip("The game object representing the input shield.")]
		private GameObject inputShield;

		/// <summary>Activate the input shield.</summary>
		public void Activate()
		{
			SetActive(true);
		}

		/// <summary>Deactivate the input shield.</summary>
		public void Deactivate()
		{
			SetActive(false);
		}

		private void SetActive(bool active)
		{
			// An unassigned shield logs an error and is skipped instead of throwing, for both
			// Activate and Deactivate.
			if (inputShield == null)
			{
				Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", GetType().Name, gameObject.name);
				return;
			}

			// Toggles only the shield object, never this component's own GameObject.
			inputShield.SetActive(active);
		}
	}
}
