/*
 * Shows or hides one object according to the affordability validator, which is checked every
 * frame.
 */
using UnityEngine;
using phoenix.data.Shop;

namespace phoenix.commerce.renderers {
	public class SetActiveFromAffordableState : MonoBehaviour {
		[SerializeField]
		private GameObject objectToSet;
		
		[SerializeField]
		private AffordableValidator validator;

		/// <summary>
		/// Selects which result shows the object; for example, with false the object is visible
		/// only while the item is unaffordable.
		/// </summary>
		[SerializeField]
		private bool validatorStateForActive;

		private bool cachedAffordable = false;

		private void Start() {
			updateActiveForObjects();
		}

		private void Update()
		{
			if (cachedAffordable != validator.Validate()) {
				updateActiveForObjects();
			}
		}

		private void updateActiveForObjects()
		{
			cachedAffordable = validator.Validate();
			objectToSet.SetActive(validatorStateForActive == cachedAffordable);
		}
	}
}
