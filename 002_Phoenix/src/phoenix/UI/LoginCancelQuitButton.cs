/*
 * Shows the auth dialog when this object gets a primary click. The click listener is added in
 * Start and removed in OnDestroy, so it lives exactly as long as the component.
 */
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.click;
using UnityEngine;

namespace phoenix.UI
{
	public class LoginCancelQuitButton : MonoBehaviour
	{
		public GameObject AuthDialog;

		void Start()
		{
			transform.AddListener<ClickedEvent>(clicked);
		}

		void OnDestroy()
		{
			transform.RemoveListener<ClickedEvent>(clicked);
		}

		void clicked(ClickedEvent evt)
		{
			if (evt.IsPrimaryPress())
			{
				AuthDialog.SetActive(true);
			}
		}
	}
}
