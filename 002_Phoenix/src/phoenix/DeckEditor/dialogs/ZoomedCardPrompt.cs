/*
 * Builds the data for a zoomed card prompt from the composition that FullClone returns for the
 * archetype. It adds a ZoomedCardConfig and, when crafting is on, pending commerce data taken from
 * the archetype passed in.
 */
using solnerex.core.data.composition;
using phoenix.commerce;
using phoenix.data;
using phoenix.renderer.configData;
using solnerex.core.ui.prompt.prompts;
using solnerex.core.archetypes;

namespace phoenix.DeckEditor.dialogs
{
	public class ZoomedCardPrompt : DismissablePrompt, IPromptWithData
	{
		public DataComposition PromptData { get; private set; }

		public readonly bool IncludeCraftingOptions;

		public ZoomedCardPrompt(PhoenixCardArchetype unclonedArchetype, bool includeCraftingOptions)
		{
			IncludeCraftingOptions = includeCraftingOptions;
			PromptData = (DataComposition)unclonedArchetype.FullClone();
			PromptData.Add(new ZoomedCardConfig());

			if (IncludeCraftingOptions)
			{
				PromptData.Add(new PendingCommerceData(unclonedArchetype.ArchetypeID, unclonedArchetype.CommerceData));
			}
		}
	}
}
