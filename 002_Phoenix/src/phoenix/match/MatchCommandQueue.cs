/*
 * Runs match commands one after another on a single Unity coroutine. Enqueue either appends to the
 * queue or, when nothing is running, steps the command at once and caches its first yielded value.
 * The Start loop yields that cached value, keeps stepping CurrentCommand with MoveNext, and
 * dequeues the next command once the current one is Completed. Active, Contains and Clear read or
 * reset the same queue and CurrentCommand, and Clear calls Interrupted on each dropped command
 * that implements IReceivesInterrupt.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.sequence.commands;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.match
{
    public class MatchCommandQueue : MonoBehaviour, ICommandQueue
    {
        private CommandExecutor executor;

        /// <summary>
        /// Commands waiting behind CurrentCommand, in arrival order; the Start loop is the only
        /// place that dequeues them.
        /// </summary>
        protected readonly Queue<Command> queue = new Queue<Command>();

        public Command CurrentCommand
        {
            get; private set;
        }

        public IEnumerable<Command> Queue
        {
            get { return queue; }
        }

        void Awake()
        {
            executor = Finder.FindOrThrow<CommandExecutor>();
        }

        public bool Active
        {
            get { return queue.Count > 0 || (CurrentCommand != null && !CurrentCommand.Completed); }
        }

        /// <summary>
        /// Set by Enqueue when it has already called MoveNext itself, so the Start loop yields that
        /// value instead of stepping the command a second time.
        /// </summary>
        private bool isCachedYield;
        private object cachedYield;

        public virtual void Enqueue(Command command)
        {
            if (Active)
            {
                queue.Enqueue(command);
            }
            else
            {
                if (!command.Started && executor.LogExecutions)
                {
                    logCommand(command);
                }

                // Example: with the queue idle, a command whose first step yields a wait runs that
                // step right now. If the command ends without yielding, MoveNext is false and
                // CurrentCommand keeps its old value.
                if (command.MoveNext())
                {
                    CurrentCommand = command;
                    isCachedYield = true;
                    cachedYield = command.Current;
                }
            }
        }

        private static void logCommand(Command command)
        {
            SequenceCommand spc = command as SequenceCommand;

            Debug.Log(spc == null ?
                string.Format("Executing: {0}.", command) :
                string.Format("Executing:\n{0}", spc.LogMessage()));
        }

        public bool Contains(Command command)
        {
            return command != null && ((command == CurrentCommand && !CurrentCommand.Completed) || queue.Contains(command));
        }

        public void Clear()
        {
            var commands = queue.ToList();
            queue.Clear();
            // The queue is copied and emptied before any Interrupted call, so a callback that asks
            // Contains about a dropped command gets false.
            foreach (var receivesInterrupt in commands.OfType<IReceivesInterrupt>())
            {
                receivesInterrupt.Interrupted();
            }
            var currentReceivesInterrupt = CurrentCommand as IReceivesInterrupt;
            if (currentReceivesInterrupt != null)
            {
                currentReceivesInterrupt.Interrupted();
            }
            CurrentCommand = null;
        }

        IEnumerator Start()
        {
            while(true)
            {
                if(CurrentCommand != null && !CurrentCommand.Completed)
                {
                    if (isCachedYield)
                    {
                        // Cleared before yielding, so that an Enqueue made while this value is
                        // awaited can set it again.
                        isCachedYield = false;
                        yield return cachedYield;
                        //Only clear the cached yield if it wasn't set to true
                        //again while we were yielding.
                        if (!isCachedYield)
                            cachedYield = null;
                    }
                    else
                    {
                        if (!CurrentCommand.Started && executor.LogExecutions)
                        {
                            logCommand(CurrentCommand);
                        }

                        // When MoveNext returns false, nothing is yielded and the loop checks
                        // again without waiting a frame.
                        if (CurrentCommand.MoveNext())
                        {
                            yield return CurrentCommand.Current;
                        }
                    }
                }
                else if(queue.Count == 0)
                {
                    // With nothing to run, the loop waits one frame. A dequeue does not wait, so
                    // the next command's first step runs in the same frame.
                    CurrentCommand = null;
                    yield return null;
                }
                else
                {
                    CurrentCommand = queue.Dequeue();
                }
            }
        }
    }
}
