using System.Collections.Generic;
using solnerex.core.abilities;
using solnerex.core.match.ability;

namespace solnerex.core.match.selection
{
    /// One action an action choice offers: the ability, how it triggers and the entities it may target.
    public class SelectableAction
    {
        public SelectableAction(AbilityID actionID, AbilityTriggerType triggerType, IList<EntityID> targets, bool isCancel)
        {
            ActionID = actionID;
            TriggerType = triggerType;
            Targets = targets;
            IsCancel = isCancel;
        }

        public AbilityID ActionID { get; private set; }

        public AbilityTriggerType TriggerType { get; private set; }

        /// The entities the action may target; empty for an action that targets nothing.
        public IList<EntityID> Targets { get; private set; }

        /// The action's text as the server words it (a localization key between $$$).
        public string Description { get; set; }

        /// Whether choosing the action takes back the choice instead of acting.
        public bool IsCancel { get; private set; }
    }
}
