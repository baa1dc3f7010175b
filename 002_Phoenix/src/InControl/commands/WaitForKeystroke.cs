/*
 * Coroutine command that first records which keys are already held, so they are not counted as
 * presses. Each frame it looks for a held key that was missing from the previous record and is not
 * in ignoreKeys. It stores the first such key in Keystroke and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;

namespace InControl.commands
{
    /// <summary>Waits until the player presses a key that is not ignored, and keeps it.</summary>
    public class WaitForKeystroke : Command
    {
        private readonly Key[] ignoreKeys;

        public Key Keystroke { get; private set; }

        public WaitForKeystroke(Key[] ignoreKeys)
        {
            this.ignoreKeys = ignoreKeys ?? new Key[0];
        }

        protected override IEnumerator execute()
        {
            var heldBefore = new HashSet<Key>(Keyboard.HeldKeys);
            while (true)
            {
                yield return null;
                foreach (Key key in Keyboard.HeldKeys)
                {
                    if (!heldBefore.Contains(key) && Array.IndexOf(ignoreKeys, key) < 0)
                    {
                        Keystroke = key;
                        yield break;
                    }
                }
                // Taking a new snapshot every frame means a key held from the start counts only
                // after it is released and pressed again.
                heldBefore = new HashSet<Key>(Keyboard.HeldKeys);
            }
        }
    }
}
