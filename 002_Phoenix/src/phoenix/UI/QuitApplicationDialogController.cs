/*
 * Opens the options dialog from an input event. Start swaps OptionsDialog for an instantiated copy
 * when it carries a TriggeredInstantiator and otherwise hides it in place, then caches its
 * controller and the current event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;
using solnerex.core.input.compositeModule;

namespace  phoenix.UI
{
	public class QuitApplicationDialogController: MonoBehaviour
	{
		private const string HIDE_QUESTS = "HideQuests";
		private const string LANDING = "Landing";

		private const string MOUSEORTOUCHINPUT = "MouseOrTouch";

		public GameObject OptionsDialog;
		private OptionsDialogController optionsController;
		private EventSystem currentEventSystem;

		void Start ()
		{
			TriggeredInstantiator instantiator = OptionsDialog.GetComponent<TriggeredInstantiator>();
			if (instantiator != null)
			{
				OptionsDialog = instantiator.Instantiate();
			}
			else
			{
				OptionsDialog.SetActive(false);
			}

			optionsController = OptionsDialog.GetComponent<OptionsDialogController>();

			currentEventSystem = EventSystem.current;
		}

		public void Event_DisplayDialogFromInput()
		{
			bool shouldDisplay = true;
			// With mouse or touch input active and an InputField selected, the input only clears
			// the selection and the dialog stays closed; the next such input finds nothing
			// selected and opens it.
			if(currentEventSystem.GetCurrentModuleType()== MOUSEORTOUCHINPUT)
			{
				GameObject selectedGameObject = currentEventSystem.currentSelectedGameObject;
				if(selectedGameObject != null)
				{
					InputField inputField = selectedGameObject.GetComponent<InputField>();
					if(inputField != null)
					{
						currentEventSystem.SetSelectedGameObject(null);
						shouldDisplay = false;
					}
				}
			}

			if(shouldDisplay)
			{
				clicked();
			}
		}

		public void clicked()
		{
			// Does nothing when the dialog is missing or already active, so repeated input cannot
			// run ShowOptions again while it is open.
			if(OptionsDialog == null || OptionsDialog.gameObject == null || OptionsDialog.gameObject.activeSelf  == true)
				return;

			OptionsDialog.gameObject.SetActive(true); 


            if(optionsController != null)
            {
                optionsController.ShowOptions(true);
            }
		}
	}
}
