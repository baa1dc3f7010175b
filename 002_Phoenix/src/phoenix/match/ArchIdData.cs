/*
 * Exposes a unit's ArchID attribute as a data component, reading the archetype ID and version live
 * from that attribute. Clone shares the attribute rather than copying its value.
 */
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;

namespace phoenix.match
{

	/// <summary>
	/// Provides information concerning the archetypeID for a particular unit.
	/// </summary>
	public sealed class ArchIdData : DataComponent, IVersionedModel
    {

		readonly IAttribute<ArchetypeID> attribute;

        public ArchIdData(IHasAttributes attributes)
        {
			attribute = attributes.GetAttribute<ArchetypeID>(PhoenixAttributes.ArchID);
        }

        /// <summary>
        /// Used by Clone so that the copy reads the same attribute object instead of looking it up
        /// again.
        /// </summary>
        ArchIdData(IAttribute<ArchetypeID> attribute)
        {
			this.attribute = attribute;
        }

        public ArchetypeID ArchetypeID { get { return attribute.Value; } }


        public ulong Version
        {
			// Taken directly from the attribute, so the version changes whenever the attribute's
			// version does.
			get { return attribute.Version; }
        }


        public override string ToString()
        {
			return string.Format("ArchIdData: {0},", attribute.Value);
        }

        public override DataComponent Clone()
        {
            return new ArchIdData(attribute);
        }
    }
}
