/*
 * Opens the quest progression scene under a named context and finishes only once that context has
 * been removed, for example by a ContextAction set to End with this name.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.command;
using phoenix.UI.globalNav;

namespace phoenix.dailyQuests.commands
{
	internal class PresentQuestProgression : Command
	{
		public const string QUEST_PROGRESSION_CONTEXT = "QuestProgressionContext";

		protected override IEnumerator execute()
		{
			// The context is created before the transition so objects in the new scene find it in
			// their Start.
			ContextObjectUtil.CreateContextObject(QUEST_PROGRESSION_CONTEXT);
			yield return CommandUtil.Execute(new SceneTransition(PhxScenes.QuestProgression, string.Empty, string.Empty));
			
			// Polls each frame, so this command stays running until something cleans up the
			// context.
			while (ContextObjectUtil.GetContextObject(QUEST_PROGRESSION_CONTEXT) != null)
			{
				yield return null;
			}
		}
	}
}
