using UnityEngine;

namespace phoenix.projects.phoenix.data.social;

/// <summary>
/// Toggle to hide or show a component
/// </summary>
class VisibilityToggle : MonoBehaviour
{
	/// <summary>
	/// Whether to show this on start
	/// </summary>
	public bool Show;

	/// <summary>
	/// Unity start
	/// </summary>
	void Start()
	{
		gameObject.SetActive(Show);
	}

	/// <summary>
	/// Toggle the visibility of the component.
	/// </summary>
	public void Toggle()
	{
		gameObject.SetActive(!gameObject.activeSelf);
		// Keeps Show matching the real state, so it reflects the last toggle.
		Show = gameObject.activeSelf;
	}
}
