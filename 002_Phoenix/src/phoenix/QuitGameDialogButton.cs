/*
 * Runs a quit-dialog button that resigns the current game or match on confirm. Start caches the
 * Button, the match data and the QuitGameMutex in a parent. Update keeps the button disabled once
 * a quit has begun. Confirm sends resign commands and then calls Initialize on the mutex.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.data.UI;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
	[RequireComponent(typeof(Button))]
    public class QuitGameDialogButton : MonoBehaviour
    {
		[SerializeField] private QuitGameButtonAction ButtonAction;
		public PlaymatUIController Controller;

		private AnimationMatchData match;
		private Button button;
		private QuitGameMutex quitGame;

		private void Start()
		{
			button = GetComponent<Button>();

			if (button == null)
			{
				Debug.LogErrorFormat(gameObject, "No Button found on GameObject with QuitGameDialogButton. GameObject = {0}", gameObject.name);
			}
			Finder.TryFind(out match);
			quitGame = GetComponentInParent<QuitGameMutex>();
		}

		private void Update()
		{
			if (button != null)
			{
				button.interactable = !quitGame.QuitInitiated;
			}
		}

		public void Confirm ()
		{
			// An observer always resigns the game, whatever the action. QuitMatch resigns the
			// match, and Cancel sends no command unless observing.
			if (match.Observing || ButtonAction == QuitGameButtonAction.Quit)
			{
				solnerex.core.commands.CommandUtil.Execute(new phoenix.match.commands.ResignGameCommand(match.GameID));
			}
			if (ButtonAction == QuitGameButtonAction.QuitMatch)
			{
				solnerex.core.commands.CommandUtil.Execute(new phoenix.match.commands.ResignMatchCommand(match.GameID));
			}
			quitGame.Initialize();
		}

		private enum QuitGameButtonAction { Quit, Cancel, QuitMatch, }
    }
}
