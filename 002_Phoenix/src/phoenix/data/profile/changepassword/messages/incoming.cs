/*
 * Declares the two server replies to a password change: a failure carries a localizable reason
 * read from the JSON field "reason", and a success carries no fields.
 */
using solnerex.core.localization;
using solnerex.core.data.JSON;
using phoenix.data;
using phoenix.enums;
using phoenix.data.profile.changepassword.messages;
using JsonFx.Json;

namespace phoenix.data.profile.changepassword.messages
{
	[SolnerexJsonMessage(false)]
    public class PasswordChangeFailed : NetworkMessageEvent
    {
		[JsonName("reason")] 
		public LocalizableText FailureReason;
    }

    [SolnerexJsonMessage(false)]
    public class PasswordChangeSuccessful : NetworkMessageEvent
    {
    }
}
