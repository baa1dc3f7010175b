/*
 * Names the settings the server keeps for each account: campaign position, gameplay toggles, seen
 * flags, emote slots and hotkeys.
 */
namespace phoenix.preferences
{
    /// The keys of the settings the server keeps for a Phoenix account.
    public enum PhoenixServerSettingKey
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a key renumbers every key after it.
        /// </summary>
        SelectedCampaignNode,
        DisableAdvancedDeckBuilder,
        SmartAutoPass,
        ShouldTargetingArrowSnap,
        MuteTickle,
        IsObservable,
        ChosenPVPQueue,
        HasSeenLandingAutoTransition,
        EmoteIndex_WellPlayed,
        EmoteIndex_Greet,
        EmoteIndex_Thanks,
        EmoteIndex_Taunt,
        EmoteIndex_Oops,
        EmoteIndex_Curse,
        EmoteIndex_Hmm,
        HasSeenFoundersPackStore,
        HasSeenPuzzlesCallToAction,
        Hotkey_AttackWithAll,
        Hotkey_NextAction,
        Hotkey_Replay
    }
}
