/*
 * Builds a readable name for an entity ID for log output by looking it up in the current match's
 * selection timeline. An unknown entity falls back to the ID's string; unintroduced entities and
 * ones without NameLookup data get a tagged name using EntityName, or the ID when EntityName is
 * null.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.match.delorean;

namespace phoenix.match.commands.sequences.logging
{
    public static class LogEntities
    {
        public static string NameFor(EntityID entityID)
        {
            string name = entityID.ToString();
            SelectionTimeline timeline = MatchQueues.Find().GetSelectionTimeline();
            EntityComponent entity;
            if (timeline.Entities.All.TryGetValue(entityID, out entity))
            {
                if (!entity.Introduced)
                {
                    name = string.Format("unintroduced:[{0}]", entity.EntityName ?? entityID.ToString());
                }
                else
                {
                    NameLookup nameData;
                    if(entity.TryGetOne(out nameData))
                    {
                        // A NameLookup whose Name is null gives "empty name:[id]" instead.
                        name = nameData.Name ?? string.Format("empty name:[{0}]", entityID);
                    }
                    else
                    {
                        name = string.Format("unnamed:[{0}]", entity.EntityName ?? entityID.ToString());
                    }
                }
            }

            return name;
        }
    }
}
