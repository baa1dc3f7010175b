/*
 * Applies one AttributeModified message to the animated match. apply checks that
 * AnimationMatchData is initialized, looks the entity up by ID in Entities.All and passes it the
 * IAttribute, which carries both the key and the new value.
 */
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.attributes.messages;
using solnerex.core.match;
using solnerex.core.match.commands;
using phoenix.match.commands.sequences.logging;
using UnityEngine;

namespace phoenix.match.commands.message.entities
{
    /// Sets one attribute of an entity of the animated match to the value the server sent.
    public sealed class ModifyAttribute : TemporallyEnforcedCommand
    {
        public readonly EntityID EntityID;
        public readonly IAttribute Attribute;

        [MessageCommandConstructor(IsOverride = true)]
        public ModifyAttribute(AttributeModified message)
        {
            EntityID = message.EntityID;
            Attribute = message.Attribute;
        }

        /// The key of the attribute modified.
        public int AttributeName
        {
            get { return Attribute.Name; }
        }

        protected override void apply()
        {
            var match = Finder.FindOrThrow<AnimationMatchData>();
            EntityComponent entity;
            // Both failures drop the attribute with only an error logged: an uninitialized match,
            // or an ID that Entities.All does not hold.
            if (!match.Initialized)
            {
                Debug.LogError("AnimationMatchData is not initialized");
            }
            else if (match.Entities.All.TryGetValue(EntityID, out entity))
            {
                entity.ModifyAttribute(Attribute);
            }
            else
            {
                Debug.LogErrorFormat("Unable to modify attribute {0} on {1}, the entity does not exist!", AttributeName, EntityID);
            }
        }

        public override string ToString()
        {
            // Builds a log line from the message's own attribute key and value, with the entity's
            // display name taken from LogEntities for the ID.
            return string.Format("ModifyAttribute: {0} on {1} ({2}) = {3}", AttributeName, EntityID, LogEntities.NameFor(EntityID), Attribute.Value);
        }
    }
}
