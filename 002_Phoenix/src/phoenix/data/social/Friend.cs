/*
 * Represents one friend as a name lookup with an account ID, a screen name and a presence.
 * Changing the presence marks the data dirty, so versioned subscribers redraw. The presence
 * decides the IsOnline, AvailableForChallenge and IsAvailable checks and the sort order used by
 * Compare. Presence values that none of the switches list throw ArgumentOutOfRangeException.
 */
using System;
using solnerex.core.account;
using solnerex.core.data.composition;
using solnerex.core.social;

namespace phoenix.data.social
{
	public class Friend : NameLookup, ISocialUser<Presence>, IComparable
	{
		private string screenname;
		Presence _presence;

		public Friend(string screenname, AccountID accountID, Presence status)
		{
			this.screenname = screenname;
			AccountID = accountID;
			CurrentStatus = status;
		}

		public AccountID AccountID { get; private set; }

		public virtual string Screenname
		{
			get { return screenname; }
		}

		public Presence CurrentStatus
		{
			get { return _presence; }
			set
			{
				// Only a real change calls markDirty, so assigning the same presence again leaves
				// the version alone. This holds for the constructor too.
				if (_presence != value)
				{
					_presence = value;
					markDirty();
				}
			}
		}

		public bool IsOnline
		{
			get
			{
				// True for every listed presence except Offline.
				switch(CurrentStatus)
				{
					case Presence.Online:
					case Presence.InGame:
					case Presence.Away:
					case Presence.Observing:
						return true;
					case Presence.Offline:
						return false;
					default:
						throw new ArgumentOutOfRangeException(CurrentStatus.ToString());
				}
			}
		}
	
		public bool AvailableForChallenge
		{
			get
			{
				// Only Online counts as challengeable. InGame, Away and Observing friends show as
				// online but cannot be challenged.
				switch(CurrentStatus)
				{
					case Presence.Online:
						return true;
					case Presence.Offline:
					case Presence.InGame:
					case Presence.Away:
					case Presence.Observing:
						return false;
					default:
						throw new ArgumentOutOfRangeException(CurrentStatus.ToString());
				}
			}
		}

		protected override string name()
		{
			return Screenname;
		}

		public static int Compare(Friend a, Friend b)
		{
            // Nulls sort before any friend, and two nulls are equal.
            if (a == null)
            {
                if (b == null)
                    return 0;
                return -1;
            }

			if(b == null)
				return 1;

			// b is compared against a, so friends sort by descending presence value. Ties then
			// fall to ascending screen name through string.CompareTo.
			var result = b.CurrentStatus.CompareTo(a.CurrentStatus);
			if(result != 0) return result;

			return a.Screenname.CompareTo(b.Screenname);
		}

		public int CompareTo(object obj)
		{
			// A null argument casts to null and sorts first. A non-Friend argument throws
			// InvalidCastException.
			return Compare(this, (Friend)obj);
		}
		
		public bool IsAvailable()
		{
			// Returns the same answer as IsOnline.
			switch (CurrentStatus)
			{
				case Presence.Offline:
					return false;
				case Presence.Online:
				case Presence.InGame:
				case Presence.Away:
				case Presence.Observing:
					return true;
				default:
					throw new ArgumentOutOfRangeException(CurrentStatus.ToString());
			}
		}
	}
}
