using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.ids;
using phoenix.attributes;

namespace phoenix.data.sets
{
	/// A card set as the server's set filters describe it: its name, place in the order, the set numbers its cards carry
	/// and the products (packs) that sell it.
	public class Set
	{
		private readonly ReadOnlyAttributes attributes;

		public Set(WrappedID id, ReadOnlyAttributes attributes)
		{
			ID = id;
			this.attributes = attributes;
		}

		public WrappedID ID { get; private set; }

		/// The localization key of the set's name.
		public string Name
		{
			get
			{
				var name = attributes.GetAttribute(PhoenixAttributes.Name).Value;
				// A set without a name gives null instead of throwing.
				return name == null ? null : name.Key;
			}
		}

		/// <summary>
		/// A set with no sort order sorts last, at float.MaxValue.
		/// </summary>
		public float SortOrder { get { return attributes.GetAttribute(PhoenixAttributes.SortOrder).Value ?? float.MaxValue; } }

		public bool IsMicroSet { get { return attributes.GetAttribute(PhoenixAttributes.IsMicroSet).Value ?? false; } }

		/// <summary>
		/// Missing attributes give empty collections, never null.
		/// </summary>
		public ICollection<int> SetNumbers { get { return attributes.GetAttribute(PhoenixAttributes.SetNumbers).Value ?? new int[0]; } }

		public ICollection<ArchetypeID> PurchaseIDs { get { return attributes.GetAttribute(PhoenixAttributes.PurchaseIDs).Value ?? new ArchetypeID[0]; } }
	}
}
