/*
 * Declares a command whose only member is an empty constructor.
 */
using solnerex.core.commands;

namespace phoenix.avatarChoice.commands
{

    public class RegisterAvatarForAccount : Command
    {
        public RegisterAvatarForAccount()
        {
        }
    }
}
