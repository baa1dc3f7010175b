/*
 * Gives the input-length selectable rule an extra check: whether the typed text names the current
 * user. A match is either the platform username or the screen name and its ID joined by a plus.
 */
using phoenix.UI;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.platform.providers;
namespace phoenix.data.social
{
    public class SetSendFriendSelectableFromInput : SetSelectableFromInputFieldLength
    {
        protected override bool childInputComparisons(string inputText)
        {
            return inputStringIsCurrentUser(inputText);
        }

        private bool inputStringIsCurrentUser(string inputText)
        {
            var playerNameWithNumbers = "{0}+{1}";
            AccountProvider acctPrvdr;
            Finder.TryFind(out acctPrvdr);
            // A screen name Player with ID 42 gives "Player+42".
            var playerNameWithPlusKey = string.Format(playerNameWithNumbers, acctPrvdr.Account.GetOne<ScreenNameData>().ScreenName, acctPrvdr.Account.GetOne<ScreenNameData>().ScreenNameId);
            return PlatformProvider.Token.Username == inputText || playerNameWithPlusKey == inputText;
        }
    }
}
