using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.data.common;

namespace phoenix.data
{
    /// An archetype of the game with the data every archetype has: name, image, description, selectable.
    public class PhoenixArchetype : ArchetypeComponent
    {
        public readonly NameData NameData;
        public readonly ImageData ImageData;
        public readonly DescriptionFromAttribute DescriptionFromAttribute;
        public readonly SelectableData SelectableData;
        /// The archetype's product data when the archetype is sold (it has a product type) or is a campaign (the campaign
        /// select orders the campaigns by it and reads their price), else null.
        public readonly ProductData ProductData;
        /// The archetype's campaign data when it belongs to a campaign (a campaign, a node, a puzzle), else null.
        public readonly CampaignData CampaignData;

        /// <summary>
        /// Which optional data exists is decided once here from which attributes have values. Later
        /// attribute changes neither add nor drop it.
        /// </summary>
        public PhoenixArchetype(ArchetypeID archetypeID, MutableAttributes attributes) : base(archetypeID, attributes)
        {
            NameData = new NameData(attributes.GetAttribute(PhoenixAttributes.Name));
            ImageData = new ImageData(attributes.GetAttribute(PhoenixAttributes.CardImage));
            DescriptionFromAttribute = new DescriptionFromAttribute(attributes.GetAttribute(PhoenixAttributes.Description));
            SelectableData = new SelectableData();
            if (attributes.GetAttribute(PhoenixAttributes.ProductType).Value != null || attributes.GetAttribute(PhoenixAttributes.MicroCampaignParent).Value != null)
            {
                ProductData = new ProductData(attributes, archetypeID);
            }
            // A micro-campaign parent gets both ProductData and CampaignData; a solitaire game
            // type alone gets only CampaignData.
            if (attributes.GetAttribute(PhoenixAttributes.MicroCampaignParent).Value != null || attributes.GetAttribute(PhoenixAttributes.SolitaireGameType).Value != null)
            {
                CampaignData = new CampaignData(attributes);
            }
        }

        /// A copy of the archetype's whole composition, to show or change apart from the shared one.
        public DataComposition FullClone()
        {
            return Composition.Clone();
        }
    }
}
