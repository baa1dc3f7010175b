/*
 * Holds the active player's account id; Version starts at 1 and increases only when ActivePlayer
 * is set to a different value.
 */
using solnerex.core.account;
using solnerex.core.data.composition;
using solnerex.core.ids;

namespace proto.match
{
	public class PlaymatActivePlayer : DataComponent, IVersionedModel
	{
		private AccountID _ActivePlayer;

		private ulong version = 1;

		public PlaymatActivePlayer()
		{
		}

		public AccountID ActivePlayer
		{
			get
			{
				return _ActivePlayer;
			}
			set {
				if (ActivePlayer != value)
				{
					_ActivePlayer = value;
					version++;
				}
			}
		}

		public ulong Version
		{
			get { return version; }
		}
	}
}
