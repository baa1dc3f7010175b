/*
 * A command that snaps a given entity, but only if it sits in player 2's hand. It finishes in one
 * step without waiting.
 */
using solnerex.core.animation;
using solnerex.core.commands;
using solnerex.core.match;
using System.Collections;
using UnityEngine;

namespace phoenix.match.animation
{
    class SnapPlayer2CardFirst : Command
    {
        private readonly EntityID snappedEntity;

        public SnapPlayer2CardFirst(EntityID snappedEntity)
        {
            this.snappedEntity = snappedEntity;
        }

        protected override IEnumerator execute()
        {
            var match = AnimationMatchData.Find();

            // The entity is found by ID in the animation match's entity table.
            EntityComponent entityToSnap = match.Entities.All[snappedEntity];
            if (entityToSnap.Parent == match.Entities.Player2.Hand)
            {
                // Re-adds the entity to its current parent, the hand. Entities with any other
                // parent are left untouched.
                entityToSnap.Parent.AddChild(entityToSnap);
            }

            yield break;
        }
    }
}
