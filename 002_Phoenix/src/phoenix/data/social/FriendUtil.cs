/*
 * Adds a lookup that returns the first friend whose AccountID equals the given one using ==. When
 * no friend matches, it returns false and sets friend to null.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.account;

namespace phoenix.data.social
{
	public static class FriendUtil
	{
		public static bool TryGetFriend(this IEnumerable<Friend> friends, AccountID accountID, out Friend friend)
		{
			friend = friends.FirstOrDefault(f => (accountID == f.AccountID));
			return friend != null;
		}
	}
}
