/*
 * On the preview event, builds a deck reward from the serialized fields and shows it in a deck
 * reward preview prompt within the logged-in session modal scope.
 */
using System;
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.localization;
using phoenix.achievements.data;
using phoenix.data.basic;
using phoenix.enums;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using solnerex.core.data.composition;
using BasicName = solnerex.core.data.composition.BasicName;

namespace phoenix.advancedCampaign.subscribers
{
    public class DeckRewardPreviewButton : MonoBehaviour
    {
        /// <summary>
        /// These fields are not read from any data source; showPrompt wraps each into the attribute
        /// and data types the prompt expects.
        /// </summary>
        [Header("Hackily build a DataComposition from these")]
        [SerializeField]
        private string deckName;
        [SerializeField]
        private string deckImage;
        [SerializeField]
        private Colors[] deckColors;
        [SerializeField]
        private string promptTitle;
        [SerializeField]
        private string promptDescription;

        public void Event_PreviewRewards()
        {
            // Every call starts a new coroutine, so repeated clicks each request another prompt.
            StartCoroutine(showPrompt());
        }

        private IEnumerator showPrompt()
        {
            // The deck name is wrapped unlocalized in LocalizableText, whereas the title and
            // description are looked up with L.LT right away.
            var deckNameText = new LocalizableText(deckName);
            var fakeArchID = new ArchetypeID(Guid.Empty);
            var nameData = new BasicName(L.LT(promptTitle));
            var descriptionData = new BasicDescription(L.LT(promptDescription));
            // Each attribute gets 0 as its first argument and the same value for all three of the
            // rest.
            var rewardData = new DeckRewardData(new solnerex.core.attributes.ReadOnlyAttribute<LocalizableText>(0, deckNameText, deckNameText, deckNameText), new solnerex.core.attributes.ReadOnlyAttribute<ArchetypeID>(0, fakeArchID, fakeArchID, fakeArchID), new solnerex.core.attributes.ReadOnlyAttribute<string>(0, deckImage, deckImage, deckImage), new solnerex.core.attributes.ReadOnlyAttribute<Colors[]>(0, deckColors, deckColors, deckColors));
            var prompt = new DeckRewardPreviewPrompt(nameData, descriptionData, rewardData);

            // The coroutine lasts as long as the prompt command does.
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
        }
    }
}
