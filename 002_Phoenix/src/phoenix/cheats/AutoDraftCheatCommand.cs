/*
 * Cheat command that drafts automatically. It finds the DraftModeProvider and, one pick per frame,
 * selects the first archetype in the collection stack until the draft has no picks left. If no
 * draft provider exists, it logs an error instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.cheats;
using solnerex.core.data;
using phoenix.data.draft;
using phoenix.deckEditor;
using UnityEngine;

namespace phoenix.cheats
{
    /// <summary>
    /// Client-only cheat that keeps picking the first collection stack of the current draft
    /// until no picks remain.
    /// </summary>
    public class AutoDraftCheatCommand : Command
    {
        [CheatCommandConstructor("autodraft", clientOnly: true)]
        public AutoDraftCheatCommand(IEnumerable<Tuple<CheatArgumentDefinition, string>> cheatInput)
        {
        }

        protected override IEnumerator execute()
        {
            DraftModeProvider draftModeProvider;
            if (solnerex.core.Finder.TryFind<DraftModeProvider>(out draftModeProvider))
            {
                // This DraftData object is fetched once and read on every pass, so the loop ends
                // only when its RemainingPicks reaches 0.
                var currentDraft = draftModeProvider.GetComponent<SubscriptionProvider>().Data.GetOne<DraftData>();
                while (currentDraft.RemainingPicks > 0)
                {
                    ArchetypeStacks stackArchetypeToSelect = currentDraft.GetStack(ArchetypeSourceData.Sources.Collection);

                    // If the collection stack is empty, nothing is picked and the loop checks
                    // again on the next frame.
                    if (stackArchetypeToSelect.Stacks.Count > 0)
                    {
                        ArchetypeID archetypeIdToDispense = stackArchetypeToSelect.Stacks[0].Archetype.ArchetypeID;
                        // The pick goes to the active source read from
                        // draftModeProvider.DraftData, not from currentDraft.
                        draftModeProvider.SelectItem(archetypeIdToDispense, draftModeProvider.DraftData.ActiveSource);
                    }

                    // One frame passes between picks before RemainingPicks is checked again.
                    yield return null;
                }
            }
            else
            {
                Debug.LogError("You are trying to auto draft in a scene that doesn't have a draft mode provider! Go to a draft/forge before trying to run this cheat!");
            }
        }
    }
}
