/*
 * Destroys the serialized target object when DestroyObject is called, and only logs a warning if
 * no target is assigned.
 */
namespace phoenix.UI
{
	using UnityEngine;

	class DestroyButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject objectToDestroy;

		public void DestroyObject()
		{
			if (objectToDestroy != null)
			{
				GameObject.Destroy(objectToDestroy);
			}
			else
			{
				Debug.LogWarning("Cannot destroy null object", this);
			}
		}
	}
}
