/*
 * Command that signals a client trigger describing an entity chosen during selection. The
 * constructor resolves the selection timeline's entities and the Selection, then builds the
 * trigger at once, so SelectionTrigger is set before execute runs. execute only hands the trigger
 * to ClientEventResponder.SignalTrigger and passes each yielded step up. The trigger kind depends
 * on whether the current choice is still the current offer.
 */
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.eventTriggers;
using phoenix.eventTriggers.clientTriggers;
using phoenix.util;
namespace phoenix.match.selection.commands
{
    public class FireSelectionTrigger : Command
    {
        public readonly ClientTrigger SelectionTrigger;

        private readonly EntityID entityID;
        private readonly Entities entities;
        private readonly Selection selection;

        public FireSelectionTrigger(EntityID entityID)
        {
            this.entityID = entityID;

            entities = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;
            selection = Finder.FindOrThrow<Selection>();

            SelectionTrigger = setUpSelectionTrigger();
        }

        protected override IEnumerator execute()
        {
            IEnumerator signalTriggerCommand = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(SelectionTrigger);
            // Driving the inner enumerator by hand yields each of its steps through this command
            // rather than returning the enumerator as a single step.
            while (signalTriggerCommand.MoveNext()) { yield return signalTriggerCommand.Current; }
        }

        private ClientTrigger setUpSelectionTrigger()
        {
            EntityComponent currentEntity;
            ArchetypeID archetypeID = null;
            // archetypeID stays null when the entity is not in the timeline or lacks ArchIdData;
            // the trigger is still built with it.
            if (entities.All.TryGetValue(entityID, out currentEntity) && currentEntity.Has<ArchIdData>())
            {
                archetypeID = currentEntity.GetOne<ArchIdData>().ArchetypeID;
            }

            // When CurrentChoice is CurrentOffer, only the chosen entity's archetype is sent;
            // otherwise the trigger also carries the archetype of the first prior selection.
            if (selection.CurrentChoice == selection.CurrentOffer)
            {
                return new SelectionStepOneTrigger(archetypeID, entityID);
            }
            else
            {
                ArchetypeID previousChoiceArchetypeID = null;
                // FirstOrDefault returns null when there are no prior selections, which leaves
                // previousChoiceArchetypeID null; currentEntity is reused as the out slot for this
                // second lookup.
                EntityID previousChoiceEntityID = SelectionUtil.GetAllPriorSelections(selection.CurrentChoice).FirstOrDefault();
                if (previousChoiceEntityID != null && entities.All.TryGetValue(previousChoiceEntityID, out currentEntity) && currentEntity.Has<ArchIdData>())
                {
                    previousChoiceArchetypeID = currentEntity.GetOne<ArchIdData>().ArchetypeID;
                }

                return new PhoenixSelectionStepTwoTrigger(previousChoiceArchetypeID, archetypeID, entityID);
            }
        }

    }
}
