/*
 * Extends EventAvatarData with wins, losses and four forge cost values (PveForgeFCCost and the
 * like), each held as a VersionedProperty<int>.
 */
using solnerex.core.data.composition;

namespace phoenix
{
    public class DraftEventData : EventAvatarData
    {
        public VersionedProperty<int> Wins;
        public VersionedProperty<int> Losses;
        public VersionedProperty<int> PveForgeFCCost;
        public VersionedProperty<int> PvpForgeFCCost;
        public VersionedProperty<int> PveForgeRMTCost;
        public VersionedProperty<int> PvpForgeRMTCost;


        public DraftEventData()
        {
            // Each property gets a callback that calls the base markDirty, so setting any one of
            // them marks this whole data object dirty.
            Wins = new VersionedProperty<int>(() => base.markDirty());
            Losses = new VersionedProperty<int>(() => base.markDirty());
            PveForgeFCCost = new VersionedProperty<int>(() => base.markDirty());
            PvpForgeFCCost = new VersionedProperty<int>(() => base.markDirty());
            PveForgeRMTCost = new VersionedProperty<int>(() => base.markDirty());
            PvpForgeRMTCost = new VersionedProperty<int>(() => base.markDirty());

        }
    }
}
