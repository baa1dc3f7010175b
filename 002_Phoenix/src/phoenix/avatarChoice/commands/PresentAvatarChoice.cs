/*
 * Shows the avatar choice scene and reports the avatar picked. It creates a context object with
 * acknowledgement and selection components, then transitions to the AvatarChoice scene. It waits
 * each frame until Acknowledged is set, copies the selected archetype ID into ChosenAvatar, and
 * removes the context.
 */
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.commands;
using phoenix.command;
using phoenix.data.context;
using phoenix.UI.globalNav;

namespace phoenix.avatarChoice.commands
{
    public class PresentAvatarChoice : Command
    {
        public const string ContextName = "PresentAvatarChoiceContext";

        public ArchetypeID ChosenAvatar { get; private set; }

        protected override IEnumerator execute()
        {
            // Created before the scene loads, so scene behaviours such as AvatarChoiceDataInit
            // find it in their Start.
            var contextObj = ContextObjectUtil.CreateContextObject(ContextName);

            var playerAcknowledgeState = contextObj.Add(new PlayerAcknowledgementState());
            var playerSelection = contextObj.Add(new PlayerDataSelection());

            SceneTransition avatarChoice = new SceneTransition(PhxScenes.AvatarChoice, string.Empty, string.Empty);
            yield return avatarChoice;
            
            while (!playerAcknowledgeState.Acknowledged) { 
                yield return null;
            }

            // Reads the selection last stored in the context, which AvatarChoiceDataInit seeds and
            // DoPlayerSelectionForContext can replace.
            var selectedAvatar = playerSelection.SelectedData.GetOne<ArchetypeComponent>();
            ChosenAvatar = selectedAvatar.ArchetypeID;

            ContextObjectUtil.CleanupContextObject(ContextName, true);
        }

        public override string ToString()
        {
            return string.Format("[PresentAvatarChoice]");
        }
    }
}
