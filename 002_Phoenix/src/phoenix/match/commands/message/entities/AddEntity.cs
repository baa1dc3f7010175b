/*
 * Adds an entity, with its owner and parent, to the animation match data when an entity-added
 * message is applied. If that data is not yet initialized, it logs an error instead and the entity
 * is not added.
 */
using solnerex.core;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using phoenix.match.commands.sequences.logging;
using UnityEngine;

namespace phoenix.match.commands.message.entities
{
    public sealed class AddEntity : TemporallyEnforcedCommand
    {
        private readonly EntityAdded message;

        [MessageCommandConstructor(IsOverride = true)]
        public AddEntity(EntityAdded message)
        {
            this.message = message;
        }

        protected override void apply()
        {
            var match = Finder.FindOrThrow<AnimationMatchData>();

            if(match.Initialized)
            {
                match.Entities.Add(message.EntityID, message.OwningPlayerID, message.ParentEntityID);    
            }
            else
            {
                Debug.LogError("AnimationMatchData is not initialized");
            }
            
        }

        public override string ToString()
        {
            // Gives the entity and parent IDs with their logged names, plus the game ID, for log
            // output.
            return string.Format("AddEntity: {0} ({1}) to {2} ({3}). GameID {4}", message.EntityID, LogEntities.NameFor(message.EntityID), message.ParentEntityID, LogEntities.NameFor(message.ParentEntityID), message.GameID);
        }
    }
}
