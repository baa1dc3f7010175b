using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.interaction.messages.outgoing;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.ui.prompt.prompts;
using phoenix.data;
using phoenix.match.selection;
using UnityEngine;

namespace phoenix
{
    /// <summary>
    /// Reports any player-initiated changes in UI state to the server (in the form of open and close moz messages).
    /// Note: there are multiple ways to initiate a moz, only the UnityEvent declarations have been done.
    /// You can assume they are all done for a class unless declared otherwise. Don't add these except for when needed.
    /// </summary>
    public class PlayerInteractionReporter : MonoBehaviour
    {
        /// <summary>
        /// Flavor for an interaction where you currently have a card in hand.
        /// </summary>
        public const string FLAVOR_INTERACTION_WITH_CARD = "INTERACTION_WITH_CARD";

        SessionProvider session;
        AnimationMatchData matchData;
        CurrentMatch currentMatch;
        Selection selection;

        [SerializeField]
        bool suppressInPVE = true;

        [SerializeField]
        bool suppressRepeatReports = true;

        /// <summary>
        /// Minimum gap between begin reports in unscaled seconds, so the time scale does not
        /// stretch or shrink it.
        /// </summary>
        [SerializeField]
        float minDurationBetweenCardInteractionReportsSecs = 0.15f;

        /// <summary>
        /// NaN means nothing reported yet, so the first card interaction is never throttled.
        /// </summary>
        float lastCardInteractionReportUnscaledTimestamp = float.NaN;

        string lastReportedFlavor;
        EntityID lastReportedEntityID;

        void Start()
        {
            session = SessionProvider.Find();
            matchData = AnimationMatchData.Find();
            currentMatch = CurrentMatch.Find();
            selection = Finder.FindOrThrow<Selection>();
        }
        
        // The following two methods can be invoked by UnityEvents

        public void OnPlayerMozStarts(DataComposition mozData)
        {
            // Moz data without an EntityComponent sends nothing.
            var entityComponent = mozData.TryGetOne<EntityComponent>();
            if (entityComponent != null)
            {
                reportCardInteractionBegan(entityComponent.EntityID);
            }
        }

        public void OnPlayerMozStops(DataComposition mozData)
        {
            reportCardInteractionEnded();
        }

        private void reportCardInteractionBegan(EntityID entityID)
        {
            if (!canReportCardInteractionNow())
            {
                return;
            }
            
            reportInteraction(FLAVOR_INTERACTION_WITH_CARD, entityID);
            // Set even when reportInteraction drops the report for observing, PVE, a reveal or a
            // repeat, so those still start the throttle window.
            lastCardInteractionReportUnscaledTimestamp = Time.unscaledTime;
        }

        private void reportCardInteractionEnded()
        {
            // always report when death grip = ending
            reportInteraction(FLAVOR_INTERACTION_WITH_CARD, null);
        }

        private void reportInteraction(string flavor, EntityID entityID = null)
        {
            // Observers never send reports.
            if (matchData.Observing) 
            { 
                return; 
            }

            if (!canReportAnyInteractionNow())
            {
                return;
            }

            if (suppressRepeatReports)
            {
                // A report with the same flavor and entity as the last one is dropped, e.g. a
                // second end in a row.
                if (lastReportedFlavor == flavor && lastReportedEntityID == entityID)
                {
                    return;
                }
                // Updated before the match-end check, so a report skipped after the match ends
                // still counts as the last one sent.
                lastReportedFlavor = flavor;
                lastReportedEntityID = entityID;
            }

            // Nothing is written once the match end message has arrived.
            if (!currentMatch.ReceivedMatchEndMessage)
            {
                session.Write(new PlayerInteractedWithEntity(getGameID(), getLocalPlayerEntityID(), flavor, entityID));
            }
        }

        private bool canReportAnyInteractionNow()
        {
            // With suppressInPVE on, only PVP games report.
            if (suppressInPVE && !currentMatch.IsPVPGame)
            {
                return false;
            }
            
            // Suppress interaction reports during reveals, they're just noise
            if (selection.CurrentChoice != null && selection.CurrentChoice.IsReveal())
            {
                return false;
            }

            return true;
        }

        private bool canReportCardInteractionNow()
        {
            // With 0.15 s, a begin reported at 10.00 blocks further begins until 10.15.
            if (!float.IsNaN(lastCardInteractionReportUnscaledTimestamp)
                && Time.unscaledTime < (lastCardInteractionReportUnscaledTimestamp + minDurationBetweenCardInteractionReportsSecs))
            {
                return false;
            }

            return true;
        }

        private GameID getGameID()
        {
            return currentMatch.GameID;
        }

        private EntityID getLocalPlayerEntityID()
        {
            EntityComponent localPlayerComponent = matchData.SelfPlayerEntity;
            return localPlayerComponent.EntityID;
        }
    }

    /// <summary>
    /// An EntityComponent with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventForEntityComp : UnityEngine.Events.UnityEvent<EntityComponent> { }
    
    /// <summary>
    /// A selection with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventEntityListSelection : UnityEngine.Events.UnityEvent<IEntityListSelection> { }
}
