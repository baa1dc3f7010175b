/*
 * Shows a modal deck builder dialog and reports which button was pressed. The command loads the
 * dialog prefab under the DialogAnchor and passes title, body and the wanted buttons to
 * DeckBuilderDialog.Show. It then polls every frame until a click stores ButtonResult and hides
 * the dialog.
 */
using solnerex.core;
using solnerex.core.commands;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


namespace phoenix.DeckEditor.exitFlow.dialogs
{
	public class DeckBuilderDialog : MonoBehaviour
	{
		public enum Result
		{
			OK,
			Cancel,
			Yes,
			No,
			Back,
		}

		[SerializeField]
		private Button buttonOk;
		[SerializeField]
		private Button buttonCancel;
		[SerializeField]
		private Button buttonYes;
		[SerializeField]
		private Button buttonNo;
		[SerializeField]
		private Button buttonBack;
		[SerializeField]
		private HorizontalLayoutGroup buttonArea;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Text bodyText;

		private readonly List<Button> buttonInstances = new List<Button>();

		public Result? ButtonResult { get; private set; }

		/// <summary>
		/// Buttons from an earlier Show are destroyed first, then one copy of the matching template
		/// is made per requested result, in the order given, so the caller's order is the order in
		/// the button area.
		/// </summary>
		public void Show(string title, string body, params Result[] buttons)
		{
			titleText.text = title;
			bodyText.text = body;

			foreach (var buttonInstance in buttonInstances)
			{
				Destroy(buttonInstance.gameObject);
			}

			buttonInstances.Clear();
			foreach (var resultType in buttons)
			{
				Button prefab = null;
				if (resultType == Result.OK) 
				{
					prefab = buttonOk;
				} 
				else if (resultType == Result.Yes) 
				{
					prefab = buttonYes;
				} 
				else if (resultType == Result.No) 
				{
					prefab = buttonNo;
				} 
				else if (resultType == Result.Cancel) 
				{
					prefab = buttonCancel;
				}
				else if (resultType == Result.Back) 
				{
					prefab = buttonBack;
				}
				else
				{ 
					// Any value outside the five results has no template and throws.
					throw new KeyNotFoundException("No button prefab for dialog button type."); 
				}
				
				var button = Instantiate(prefab);
				button.transform.SetParent(buttonArea.transform, false);
				// Each listener reports the result it was created for.
				button.onClick.AddListener(() =>
				{
					setResult(resultType);
				});
				buttonInstances.Add(button);
			}
		}

		private void setResult(Result result)
		{
			ButtonResult = result;
			// Once a result is set, the dialog is hidden rather than destroyed.
			gameObject.SetActive(false);
		}
	}

	public class ShowDeckBuilderDialog : Command
	{
		public ShowDeckBuilderDialog(string title, string body, params DeckBuilderDialog.Result[] buttons)
		{
			this.title = title;
			this.body = body;
			this.buttons = buttons;
		}

		/// <summary>
		/// Holds OK, the enum default, until the dialog is answered, so read it only after the
		/// command has finished.
		/// </summary>
		public DeckBuilderDialog.Result Result { get; private set; }
		private readonly string title;
		private readonly string body;
		private readonly DeckBuilderDialog.Result[] buttons;

		protected override System.Collections.IEnumerator execute()
		{
			var anchor = Finder.FindOrThrow<DialogAnchor>();
			var prefab = Resources.Load("UI/DeckBuilder/DeckBuilderDialog");
			var instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
			instance.transform.SetParent(anchor.transform, false);
			var dialog = instance.GetComponent<DeckBuilderDialog>();
		
			dialog.Show(title, body, buttons);
	
			
			while (dialog.ButtonResult == null)
			{
				yield return null;
			}

			Result = dialog.ButtonResult.Value;
		}
	}
}
