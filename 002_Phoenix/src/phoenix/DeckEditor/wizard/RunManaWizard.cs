/*
 * Command that runs the deck editor's mana wizard when the advanced deck builder preference is off
 * or the caller forces it; otherwise the coroutine ends without doing anything.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.DeckEditor.wizard
{
    internal class RunManaWizard : Command
    {
        private readonly bool forced;

        public RunManaWizard(bool forced)
        {
            this.forced = forced;
        }

        protected override IEnumerator execute()
        {
            if (Prefs.Instance.DisableAdvancedDeckBuilder || forced)
            {
                DeckEditScene deckEditScene = null;
                // Takes the first object tagged FastFind that carries a DeckEditScene; if none
                // does, a warning is logged and the command ends.
                foreach (var deckEditScene1 in GameObject.FindGameObjectsWithTag("FastFind"))
                {
                    deckEditScene = deckEditScene1.GetComponent<DeckEditScene>();
                    if (deckEditScene != null)
                        break;
                }

                if (deckEditScene == null)
                {
                    Debug.LogWarning("Not running mana wizard, DeckEditScene not found.");
                    yield break;
                }

                deckEditScene.RunManaWizard();
            }
        }
    }
}
