using System.Collections.Generic;
using solnerex.core.account;

namespace solnerex.core.match
{
    /// The entities of a Phoenix game, built for its two players (player 1 is the local player, unless observing).
    public class PhoenixEntities : Entities
    {
        public static PhoenixEntities Create(AccountID player1, AccountID player2, IEnumerable<SerializedEntity> entities)
        {
            var created = new PhoenixEntities();
            created.Reinitialize(entities);
            return created;
        }

        /// The playmat holds the state of the turn.
        protected override void composed(EntityComponent entity, EntityID parentID)
        {
            if (parentID == null) entity.Composition.Add(new phoenix.match.data.PlaymatData());
        }
    }
}
