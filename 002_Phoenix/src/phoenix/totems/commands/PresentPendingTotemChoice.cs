/*
 * Command that runs SelectFreeTotem only while the account's free totem choice flag is not true; a
 * missing flag counts as false.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using phoenix.attributes;

namespace phoenix.totems.commands
{
    public class PresentPendingTotemChoice : Command
    {
        protected override IEnumerator execute()
        {
            AccountProvider accountProvider = Finder.FindOrThrow<AccountProvider>();
            AccountComponent account = accountProvider.Account;

            var totemChosen = account.GetAttribute<bool?>(PhoenixAttributes.PhoenixFreeTotemChoice).Value ?? false;
            if(totemChosen == true)
            {
                yield break;
            }

            yield return new SelectFreeTotem();
        }
    }
}
