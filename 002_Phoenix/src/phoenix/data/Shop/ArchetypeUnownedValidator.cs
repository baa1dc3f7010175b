/*
 * Valid while the player's collection holds none of the model's archetype, or of its parent
 * archetype when useParentID is set. The result is recomputed on each model change and whenever
 * the collection's version moves.
 */
using phoenix.attributes;
using UnityEngine;
using solnerex.core.ui;
using solnerex.core.collection;
using solnerex.core.archetypes;

namespace phoenix.data.Shop
{
	public class ArchetypeUnownedValidator : Subscriber<ArchetypeComponent>, ISelectableValidator
	{
		bool isValid;
		Collection collection;
		ulong cachedVersion;

		[SerializeField]
		bool useParentID;

		ArchetypeID archID;
		/// <summary>
		/// Resolved once per model and cached; modelChanged clears it.
		/// </summary>
		ArchetypeID archIDToCheck
		{
			get
			{
				if (archID == null)
				{
					archID = useParentID ? new ArchetypeID(model.GetAttribute(PhoenixAttributes.Parent).Value) : model.ArchetypeID;
				}

				return archID;
			}
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			archID = null;
			collection = Collection.Find();
			isValid = getValid();
		}

		bool getValid()
		{
			return collection.GetTotalCount(archIDToCheck) == 0;
		}

		protected override void update()
		{
			base.update();
			// Rechecks ownership only when the collection reports a new version.
			if (collection.Version != cachedVersion)
			{
				isValid = getValid();
				cachedVersion = collection.Version;
			}
		}

		public bool Validate()
		{
			return isValid;
		}
	}
}
