using phoenix.data;
using solnerex.core.data.composition;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.animation.effects
{
    /// An area effect's prefab that holds one variant for each side of the playmat: the one of the side whose player controls the card.
    public class SelectAoE : MonoBehaviour
    {
        public GameObject SelfSide;
        public GameObject OpponentSide;

        public GameObject GetPrefab(DataComposition card)
        {
            var self = AnimationMatchData.Find().SelfPlayerEntity;
            // SelfSide is used when the local player controls the card; otherwise OpponentSide is
            // used.
            return card.GetOne<EntityComponent>().ControlledBy(self) ? SelfSide : OpponentSide;
        }
    }
}
