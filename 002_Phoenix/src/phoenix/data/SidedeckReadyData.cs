/*
 * Tracks which accounts have marked themselves ready as a set, so readying the same account twice
 * keeps one entry. Every ready or unready call marks the component dirty, even when nothing
 * changed. ReadyPlayers returns the live set itself, not a copy.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.account;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data
{
    public class SidedeckReadyData : VersionedDataComponent
    {
        private readonly HashSet<AccountID> readyPlayers = new HashSet<AccountID>();

        public void ReadyPlayer(AccountID playerID)
        {
            readyPlayers.Add(playerID);
            markDirty();
        }

        public void UnreadyPlayer(AccountID playerID)
        {
            if (readyPlayers.Contains(playerID))
            {
                readyPlayers.Remove(playerID);
            }
            markDirty();
        }

        public ICollection<AccountID> ReadyPlayers
        {
            get { return readyPlayers; }
        }
    }
}
