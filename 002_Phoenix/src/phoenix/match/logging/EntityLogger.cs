/*
 * Builds a slash-separated path of entity names for logs by recursing through parents; for
 * example, card "Bolt" in "Hand" under "Player1" gives "Player1/Hand/Bolt". An introduced entity
 * uses its NameLookup name when it has one. Other entities use EntityName, with "(unintroduced)"
 * appended when the entity is not introduced.
 */
using solnerex.core.data.composition;
using solnerex.core.match;

namespace phoenix.match.logging
{
    class EntityLogger
    {
        internal static string Log(EntityComponent entity)
        {
            NameLookup nl;

            string logString = entity.Introduced && ((DataComponent) entity).TryGetOne(out nl)
                ? nl.Name
                : string.Format("{0}{1}", entity.EntityName, entity.Introduced ? string.Empty : "(unintroduced)");

            if (entity.Parent != null)
                logString = string.Format("{0}/{1}", Log(entity.Parent), logString);
            return logString;
        }
    }
}
