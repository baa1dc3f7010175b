/*
 * Supplies the child entities of the model entity, optionally sorted, to every CardArea on the
 * same GameObject. Awake gathers the areas and builds one SortedChildList around an optional
 * IEntityComparer. modelChanged points that list at the new model, and start hands the same list
 * instance to each area. The list rebuilds itself lazily inside its Version getter, so an area
 * sees current children whenever it reads the version.
 */
using System.Collections.Generic;
using phoenix.match.layout;
using phoenix.util;
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core.match;

[RequireComponent(typeof (CardArea))]
public sealed class ChildListRenderer : Subscriber<EntityComponent>
{
    private readonly List<CardArea> areas = new List<CardArea>();

    private SortedChildList childList;
    private IEntityComparer comparer;

    private void Awake()
    {
        areas.AddRange(GetComponents<CardArea>());

        if(areas.Count == 0)
        {
            Debug.LogErrorFormat(gameObject, "No area for {0}", name);
        }

        comparer = GetComponent<IEntityComparer>();
		// GetComponent yields null when no comparer is attached, and the list then keeps children
		// in the entity's own order.
		this.childList = new SortedChildList(comparer);
    }

    protected override void modelChanged()
    {
        base.modelChanged();

		this.childList.Entity = model;
    }

    protected override void start()
    {
        base.start();

        // Route all the EntityComponent children to all the CardAreas.
        // They will decide what to show based on their filters.

        foreach(var area in areas)
        {
			area.Cards = childList;
        }
    }

	private sealed class SortedChildList : VersionedList<DataComposition>
	{
		private EntityComponent entity;
		private ulong cachedEntityVersion;
		private ulong cachedComparerVersion;
		private readonly IEntityComparer _comparer;

		public SortedChildList(IEntityComparer comparer) : base()
		{
			_comparer = comparer;
		}

		public EntityComponent Entity
		{
			get { return this.entity; }
			set
			{
				this.entity = value;
				// Resetting the cached version makes the next Version read rebuild from the new
				// entity, unless that entity's version is also 0.
				this.cachedEntityVersion = 0;
			}
		}

		/// <summary>
		/// Rebuilds data when the entity's version moved, re-sorts when the comparer's version
		/// moved, and adds the comparer's version to the base one. For example, base 5 plus
		/// comparer 3 reports 8, so a comparer change alone still changes the result.
		/// </summary>
		public override ulong Version
		{
			get {
				ulong version = 0;
				if (this.entity != null && this.cachedEntityVersion != this.entity.Version)
				{
					this.cachedEntityVersion = this.entity.Version;
					this.data.Clear ();
					foreach (var child in this.entity.Children)
					{
						data.Add (child.Composition);
					}
					markDirty();
					if (_comparer != null)
					{
						Sort(_comparer);
					}
				}

				if (_comparer != null)
				{
					if (this.cachedComparerVersion != _comparer.Version)
					{
						this.cachedComparerVersion = _comparer.Version;
						Sort(_comparer);
					}

					version += _comparer.Version;
				}
				return base.Version + version; 
			}
		}
	}
}
