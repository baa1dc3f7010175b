/*
 * Enqueue hands back a coroutine. It waits out the selection queue's blocking, files the message
 * into the open sequences, queues the finished step's animation command, and for a blocker waits
 * until the animation queue goes idle. Then it passes the message to the selection queue. The open
 * sequences and the top-level set persist between messages, so coroutines must be driven one after
 * another in arrival order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.commands.sequences;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.delorean;
using solnerex.core.match.messages;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.messages;
using UnityEngine;

namespace phoenix.match.delorean
{
    /// The match's split timeline. Each game message goes at once to the selection side (the true model the player
    /// selects from, and the server's offers), and each complete step of the server's play (a lone message, or a
    /// top-level sequence once stopped) becomes the command that animates it, queued behind the others. At a step the
    /// rules call a blocker, the selection side waits for the animations to catch up.
    public class Delorean
    {
        private readonly IDeloreanExecutionQueue selection;
        private readonly ICommandQueue animation;
        private readonly ISequenceBlockage rules;
        /// <summary>
        /// Holds every sequence started and not yet stopped, nested or not, by ID; only IDs in
        /// topLevel become steps when stopped.
        /// </summary>
        private readonly Dictionary<SequenceID, MatchSequence> open = new Dictionary<SequenceID, MatchSequence>();
        private readonly HashSet<SequenceID> topLevel = new HashSet<SequenceID>();

        public Delorean(IDeloreanExecutionQueue selection, ICommandQueue animation, ISequenceBlockage rules)
        {
            this.selection = selection;
            this.animation = animation;
            this.rules = rules;
        }

        public void Enqueue(IGameMessage message, out IEnumerator coroutine)
        {
            coroutine = enqueue(message);
        }

        private IEnumerator enqueue(IGameMessage message)
        {
            while (selection.Blocking)
            {
                yield return null;
            }

            var element = assemble(message);
            if (element != null)
            {
                var command = commandFor(element);
                if (command != null)
                {
                    animation.Enqueue(command);
                }
                // For a blocker, the selection side gets the message only once the animation queue
                // is idle, with this step's command already played.
                if (rules.IsBlocker(element))
                {
                    while (animation.Active)
                    {
                        yield return null;
                    }
                }
            }

            // Every message reaches the selection side, even one that completed no step, such as a
            // StartSequence; a failure there is only logged.
            ErrorInfo error;
            selection.Enqueue(message, out error);
            if (error.Exception != null)
            {
                Debug.LogException(error.Exception);
            }
        }

        /// The step the message completes, if it does.
        private SequenceElement assemble(IGameMessage message)
        {
            // A bare StartSequence opens a top-level sequence; a repeated ID replaces the earlier
            // one.
            var start = message as StartSequence;
            if (start != null)
            {
                open[start.SequenceID] = new MatchSequence(start.SequenceID, start.Name) { Attributes = start.Attributes };
                topLevel.Add(start.SequenceID);
                return null;
            }

            var wrapped = message as SequenceMessage;
            if (wrapped == null)
            {
                return new SequenceElement(message);
            }

            MatchSequence parent;
            // A wrapped message whose sequence is not open plays alone, except a stray
            // StopSequence, which yields nothing.
            if (!open.TryGetValue(wrapped.SequenceID, out parent))
            {
                Debug.LogWarningFormat("{0} is of no open sequence; it stands alone.", wrapped);
                return wrapped.Msg is StopSequence ? null : new SequenceElement(wrapped.Msg);
            }

            var nested = wrapped.Msg as StartSequence;
            var stop = wrapped.Msg as StopSequence;
            if (nested != null)
            {
                var child = new MatchSequence(nested.SequenceID, nested.Name) { Attributes = nested.Attributes };
                open[nested.SequenceID] = child;
                // A nested sequence is added to its parent as it starts, so its place among the
                // parent's steps is fixed then; it is open but not top-level.
                parent.Add(new SequenceElement(child));
            }
            else if (stop != null)
            {
                MatchSequence stopped;
                if (open.TryGetValue(stop.SequenceID, out stopped))
                {
                    open.Remove(stop.SequenceID);
                    // Only a stopped top-level sequence yields a step, since a nested one already
                    // sits in its parent; a stop for an unknown ID does nothing.
                    if (topLevel.Remove(stop.SequenceID))
                    {
                        return new SequenceElement(stopped);
                    }
                }
            }
            else
            {
                parent.Add(new SequenceElement(wrapped.Msg));
            }
            return null;
        }

        /// The command that animates the step: its message's, or its sequence's built by name from its steps' commands.
        private static Command commandFor(SequenceElement element)
        {
            if (!element.IsSequence)
            {
                // Ignored messages get no command; an EffectPlayed without its own command falls
                // back to the command of the effect message it carries.
                if (consumption.DeloreanIgnoredMessages.IsIgnored(element.AsMessage)) return null;
                var command = ReflectionTypeInitializer.CreateMessageCommand(element.AsMessage);
                var effect = element.AsMessage as EffectPlayed;
                if (command == null && effect != null && effect.EffectMessage != null)
                {
                    command = ReflectionTypeInitializer.CreateMessageCommand(effect.EffectMessage);
                }
                return command;
            }

            var sequence = element.AsSequence;
            // Recurses over the steps and drops those without a command. The result is built by
            // the sequence's name, and a GenericSequence is used when no type is registered under
            // that name.
            IList<Command> commands = sequence.Select(commandFor).Where(command => command != null).ToList();
            var built = ReflectionTypeInitializer.CreateSequenceCommand(sequence.Name, sequence.ID, sequence.Name, commands)
                ?? new GenericSequence(sequence.ID, sequence.Name, commands);
            var withAttributes = built as solnerex.core.match.sequence.commands.SequenceCommand;
            if (withAttributes != null) withAttributes.Attributes = sequence.Attributes;
            return built;
        }
    }
}
