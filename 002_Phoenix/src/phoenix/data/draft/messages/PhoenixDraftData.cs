/*
 * JSON shapes for draft data: a forge user state with opponents and user avatar, a ClaimingRewards
 * sub-state with result, record and rewards, three field-less DraftResult subtypes told apart only
 * by type, and an empty forge opponent type.
 */
using JsonFx.Json;
using System.Collections.Generic;
using solnerex.core.draft.serialization;
using solnerex.core.archetypes;
using solnerex.core.products;

namespace phoenix.data.draft.messages
{
    public class PhoenixUserForgeState : PhoenixDraftState
    {
        [JsonName("modeInfo")]
        public ForgeModeInfo ModeInfo;
    }

    public class ForgeModeInfo : ModeInfo
    {
        [JsonName("opponents")]
        public List<ForgeOpponentInfo> Opponents;

        [JsonName("userAvatar")]
        public ArchetypeID UserAvatar;
    }

    public class ClaimingRewards : DraftSubState
    {
        [JsonName("result")]
        public DraftResult Result;

        [JsonName("record")]
        public SerializableDraftRecord Record;

        [JsonName("rewards")]
        public RewardDefinition[] Rewards;
    }

    public class WonDraft : DraftResult
    { }

    public class LostDraft : DraftResult
    { }

    public class NoRecord : DraftResult
    { }

    public class ForgeOpponentInfo : DraftOpponentInfo
    {
        
    }
}
