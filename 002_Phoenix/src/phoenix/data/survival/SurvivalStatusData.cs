/*
 * Derives per-opponent display data from the current survival Status, caching the resulting
 * dictionary until Status is replaced by a different object.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using solnerex.core.localization;
using phoenix.data.events;
using phoenix.data.events.UI.opponent;
using phoenix.data.survival.messages;
using phoenix.enums;
using JsonFx.Json;

namespace phoenix.data.survival
{
    public class SurvivalStatusData : StatusData
    {
        private Dictionary<int, OpponentDisplayData> cachedOpponentStatuses;
        private SurvivalStatus cachedStatus;

        public SurvivalStatus Status;

        public override Dictionary<int, OpponentDisplayData> OpponentStatuses
        {
            get
            {
                if (Status == null)
                {
                    return null;
                }

                // This is a reference comparison: editing the same Status object in place does not
                // rebuild the cache, and only assigning a new object does.
                if (ReferenceEquals(cachedStatus, Status))
                {
                    return cachedOpponentStatuses;
                }

                cachedStatus = Status;
                // Keys are the opponents' positions in Status.Opponents, and the last argument is
                // 1 for an opponent who lost and 0 otherwise, so with three opponents where the
                // second lost, keys 0 to 2 get 0, 1 and 0.
                cachedOpponentStatuses = Status.Opponents
                    .Select((o, index) => new
                    {
                        Status = o.Status,
                        Image = o.Image,
                        Name = o.Name,
                        index = index
                    })
                    .ToDictionary(item => item.index, item => new OpponentDisplayData(item.Status, item.Name, item.Image, item.index, (item.Status == OpponentStatus.Lost) ? 1 : 0));

                return cachedOpponentStatuses;
            }
        }
    }
}
