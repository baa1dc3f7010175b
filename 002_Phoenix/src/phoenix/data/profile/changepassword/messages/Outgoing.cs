/*
 * Builds the password change request as nested dictionaries: a name entry and a value entry that
 * holds the old and new passwords, returned untyped as object.
 */
using phoenix.network;
using phoenix.data;
using System.Collections.Generic;

namespace phoenix.data.profile.changepassword.messages
{
    public static class Outgoing
    {

        public static object RequestPasswordChange(string oldPassword, string newPassword)
        {
            return new Dictionary<string, object>
            {
                {"name", "RequestPasswordChange"},
                {
                    "value", new Dictionary<string, object>
                    {
                        {"oldPassword", oldPassword},
                        {"newPassword", newPassword}
                    }
                }
            };
        }

    }
}
