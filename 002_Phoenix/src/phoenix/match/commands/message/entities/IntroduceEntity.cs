/*
 * Turns the server's EntityIntroduced message into a change to the animated match. apply finds the
 * AnimationMatchData and, only if it is initialized, hands the entity's ID, name and attribute map
 * to its Entities registry.
 */
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using UnityEngine;

namespace phoenix.match.commands.message.entities
{
    /// The animated match learns what an entity is (as a drawn card is shown): its name and its attributes.
    public sealed class IntroduceEntity : TemporallyEnforcedCommand
    {
        private readonly EntityIntroduced message;

        [MessageCommandConstructor(IsOverride = true)]
        public IntroduceEntity(EntityIntroduced message)
        {
            this.message = message;
        }

        public EntityID EntityID { get { return message.EntityID; } }

        protected override void apply()
        {
            var match = Finder.FindOrThrow<AnimationMatchData>();
            // Before initialization the introduction is dropped with only an error logged, and
            // nothing here retries it.
            if (match.Initialized)
            {
                match.Entities.Introduce(message.EntityID, message.EntityName, message.AttributeMap);
            }
            else
            {
                Debug.LogError("AnimationMatchData is not initialized");
            }
        }

        public override string ToString()
        {
            // The log line shows the message's ID, name and GameID, not anything read back from
            // the match.
            return string.Format("IntroduceEntity: {0} ({1}). GameID {2}", message.EntityID, message.EntityName, message.GameID);
        }
    }
}
