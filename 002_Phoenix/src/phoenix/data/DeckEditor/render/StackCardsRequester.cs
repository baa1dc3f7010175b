/*
 * Makes each card stack render as its archetype's card. For every entry whose composition holds an
 * ArchetypeStack, it gets a generated configuration for the stack's archetype. It copies the
 * stack's visibility, transform, gray state, mode, parent and MOZConfig into it and disables its
 * collider. In Collection mode the stack's own transform is turned 90 degrees about X.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.deckEditor;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.data.DeckEditor.render
{
    internal sealed class StackCardsRequester : RenderRequester
    {
        private static readonly Quaternion cardOffset = Quaternion.Euler(90, 0, 0);
        /// <summary>
        /// Reused across calls and cleared at the end of each.
        /// </summary>
        private readonly List<KeyValuePair<DataComposition, VisibilityConfiguration>> cardScratch = new List<KeyValuePair<DataComposition, VisibilityConfiguration>>();

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // The cast requires the runtime object to be a Dictionary; any other IDictionary
            // throws InvalidCastException.
            var c = (Dictionary<DataComposition, VisibilityConfiguration>) cards;

            foreach (var card in c)
            {
                // Entries are copied into a snapshot, so cards may change while the loop runs
                // without breaking enumeration.
                cardScratch.Add(card);
            }

            foreach (var cardConfig in cardScratch)
            {
                ArchetypeStack stack;
                if (cardConfig.Key.TryGetOne(out stack))
                {
                    var stackConfigData = (PhoenixConfiguration) cardConfig.Value;
                    var stackMode = stackConfigData.Mode;
                    var stackGray = stackConfigData.GetOne<GrayConfig>();

                    // getConfig receives the same dictionary that is being processed.
                    var generatedConfig = getConfig(cards, stack.Archetype);
                    var generatedConfigData = (PhoenixConfiguration) generatedConfig;
                    var generatedGrayConfig = generatedConfig.GetOne<GrayConfig>();

                    generatedConfig.Show = cardConfig.Value.Show;
                    generatedConfig.Transform = cardConfig.Value.Transform;
                    generatedGrayConfig.Gray = stackGray.Gray;

                    if (stackMode == DisplayMode.Collection)
                    {
                        // Multiplying on the right applies the 90-degree X turn in the transform's
                        // local frame.
                        cardConfig.Value.Transform.rotation = cardConfig.Value.Transform.rotation * cardOffset;
                    }

                    generatedConfigData.Mode = stackMode;
                    generatedConfigData.ColliderDisabled = true;
                    generatedConfigData.Parent = stackConfigData.Parent;
                    generatedConfigData.MOZConfig.Copy(stackConfigData.MOZConfig);
                }
            }
            cardScratch.Clear();
        }

        public override int Layer
        {
            get { return 64; }
        }
    }
}
