/*
 * Command that tries to remove one entity from the current entity-list choice and records why it
 * could not. It first checks that the entity exists in the selection timeline and that an
 * entity-list choice is active. If the entity has an archetype, it then signals an unselection
 * trigger that may be denied. Only after that trigger finishes does it recheck the choice and the
 * entity's membership before calling Unselect. Status returns ErrorInfo.NONE until a failure is
 * recorded, so it is meaningful only once execute has run to completion.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.match;
using solnerex.core.match.selection;
using System;
using System.Collections;
using System.Linq;

namespace phoenix.match.selection.commands
{
    public class TryUnselectEntity : Command, IFailable
    {
        /// <summary>
        /// Values start at 1, and execute assigns the last three in a fixed precedence: denial,
        /// then a vanished choice, then non-membership.
        /// </summary>
        public enum ErrorCode
        {
            NoSelectionAvailable = 1,
            ClientTriggerDenied,
            SelectionDisappeared,
            EntityNotInSelection
        }

        private readonly EntityID entityID;
        private readonly Entities entities;
        private readonly Selection selection;

        private ErrorInfo internalErrorInfo;

        public TryUnselectEntity(EntityID entityID)
        {
            this.entityID = entityID;

            internalErrorInfo = ErrorInfo.NONE;

            entities = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;
            selection = Finder.FindOrThrow<Selection>();
        }

        /// <summary>
        /// Re-read on every access, so the checks after the trigger see a choice that may have
        /// changed while it ran.
        /// </summary>
        private IEntityListSelection entitySelection { get { return selection.CurrentChoice as IEntityListSelection; } }

        public ErrorInfo Status()
        {
            return internalErrorInfo;
        }

        protected override IEnumerator execute()
        {
            EntityComponent entity;
            if (!entities.All.TryGetValue(entityID, out entity))
            {
                // A missing entity is recorded as an exception rather than an ErrorCode; ErrorInfo
                // accepts both here.
                internalErrorInfo = new InvalidOperationException("Tried to unselect an entity that does not exist.");
                yield break;
            }

            if (entitySelection == null)
            {
                internalErrorInfo = ErrorCode.NoSelectionAvailable;
                yield break;
            }


            ClientTrigger requestUnselectionTrigger = null;

            ArchetypeID archetypeID = null;
            ArchIdData archIdData = entity.TryGetOne<ArchIdData>();
            if (archIdData != null)
            {
                archetypeID = archIdData.ArchetypeID;
            }

            // Entities without ArchIdData get no trigger and go straight to the final checks, so
            // they cannot be denied.
            if (archetypeID != null)
            {
                requestUnselectionTrigger = new CombatUnselectionStepOneTrigger(archetypeID);
            }

            if (requestUnselectionTrigger != null)
            {
                IEnumerator signalTriggerCommand = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(requestUnselectionTrigger);
                while (signalTriggerCommand.MoveNext()) { yield return signalTriggerCommand.Current; }
            }

            // Unselect runs only when the trigger was not denied, the choice still exists and the
            // entity is among its previous selections.
            if (requestUnselectionTrigger != null && requestUnselectionTrigger.Denied)
            {
                internalErrorInfo = ErrorCode.ClientTriggerDenied;
            }
            else if (entitySelection == null)
            {
                internalErrorInfo = ErrorCode.SelectionDisappeared;
            }
            else if (!entitySelection.PreviousSelections.Contains(entityID))
            {
                internalErrorInfo = ErrorCode.EntityNotInSelection;
            }
            else
            {
                entitySelection.Unselect(entityID);
            }
        }
    }
}
