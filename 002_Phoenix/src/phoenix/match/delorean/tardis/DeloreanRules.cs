/*
 * Classifies match sequence elements as blockers through one shared instance. A sequence blocks
 * when any element in it blocks, checked recursively and stopping at the first, except that a
 * sequence named Replay never blocks. A single message blocks when it is a phase change to any
 * phase but Sideboard, a selection flagged as animation-blocked, an ActivePlayerSet or a
 * SideboardingComplete; every other message does not.
 */
using System.Collections.Generic;
using solnerex.core.attributes.messages;
using solnerex.core.match;
using solnerex.core.match.delorean;
using solnerex.core.match.messages;
using solnerex.core.match.selection.messages;
using solnerex.core.match.sequence;
using solnerex.core.session;
using phoenix.attributes;
using phoenix.enums;
using phoenix.match.messages;
using UnityEngine;

namespace phoenix.match.delorean.tardis
{
    public class DeloreanRules : ISequenceBlockage
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance.
        /// </summary>
        public static DeloreanRules Instance = new DeloreanRules();

        private DeloreanRules()
        {
        }

        public bool IsBlocker(SequenceElement element)
        {
            return element.IsSequence ? isBlocker(element.AsSequence) : isBlocker(element.AsMessage);
        }

        private bool isBlocker(MatchSequence sequence)
        {
            bool blockage = false;
            if(sequence.Name != "Replay")
            {
                foreach(var element in (List<SequenceElement>)sequence)
                {
                    blockage = IsBlocker(element);
                    if(blockage) break;
                }
            }

            return blockage;
        }

        private bool isBlocker(IGameMessage message)
        {
            const bool blocked = true;
            var blockage = false;
            var attr = message as AttributeModified;
            if(attr != null)
            {
                if(attr.Attribute.Name == PhoenixAttributes.Phase.Key)
                {
                    blockage = ((Phases)attr.Attribute.Value != Phases.Sideboard);
                }
            }
            else if(message is ISelectionParams)
            {
                Dictionary<string, object> selectionParams = ((ISelectionParams)message).Params;
                object animationBlocked;
                selectionParams.TryGetValue("AnimationBlocked", out animationBlocked);
                // A missing key or a value that is not a bool gives null here, which counts as not
                // blocked; only a stored true blocks.
                var animationBlockedBoolean = animationBlocked as bool?;
                blockage = animationBlockedBoolean.GetValueOrDefault() == blocked && animationBlockedBoolean.HasValue;
            }
            else if(message is ActivePlayerSet)
                blockage = true;
            else if(message is SideboardingComplete)
                blockage = true;

            return blockage;
        }
    }

}
