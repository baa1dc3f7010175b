/*
 * Opens the deck select scene with a named context object that lives as long as that scene stays
 * current. The object is created first and the transition runs inline. Cleanup waits until the
 * scene has been entered and then left.
 */
using UnityEngine;

using System.Collections;


using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using phoenix.command;
using phoenix.deckeditor.data;
using phoenix.scenes;
using phoenix.UI.globalNav;

namespace phoenix.DeckEditor.composition.commands
{
	class GoToCards : Command
	{
		public const string ContextName = "CardsContext";

		protected override IEnumerator execute()
		{
			ContextObjectUtil.CreateContextObject(ContextName);
			// Forwarding each step keeps this command suspended until the transition's own
			// coroutine has finished.
			foreach (object step in new SceneTransition(PhxScenes.DeckBuilderDeckSelect, string.Empty, string.Empty))
			{
				yield return step;
			}
			if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.DeckBuilderDeckSelect)
			{
				while (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.DeckBuilderDeckSelect)
				{
					Debug.LogWarning("Waiting for deck select.");
					yield return null;
				}
			}
			while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.DeckBuilderDeckSelect)
			{
				yield return null;
			}
			ContextObjectUtil.CleanupContextObject(ContextName, true);
		}
	}
}
