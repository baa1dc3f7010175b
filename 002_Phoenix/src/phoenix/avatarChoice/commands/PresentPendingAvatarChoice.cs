/*
 * Runs as a command. It reads the avatar attribute from the account found through AccountProvider
 * and returns at once when an avatar is set. Otherwise it waits for PresentAvatarChoice to finish,
 * then for SetPlayerAccountAvatar with the chosen avatar.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using phoenix.attributes;

namespace phoenix.avatarChoice.commands
{
    /// Lets a player without an avatar choose one and sets it on the account.
    public class PresentPendingAvatarChoice : Command
    {
        protected override IEnumerator execute()
        {
            AccountComponent account = Finder.FindOrThrow<AccountProvider>().Account;
            var avatar = account.GetAttribute<ArchetypeID>(PhoenixAttributes.AvatarID);
            if (avatar != null && avatar.Value != null)
            {
                yield break;
            }

            var choice = new PresentAvatarChoice();
            yield return choice;
            // When no avatar comes back from the choice, nothing is written to the account.
            if (choice.ChosenAvatar != null)
            {
                yield return new SetPlayerAccountAvatar(choice.ChosenAvatar);
            }
        }
    }
}
