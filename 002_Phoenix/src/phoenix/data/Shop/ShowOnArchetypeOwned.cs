/*
 * Shows a target object only while the player's collection holds at least one copy of an
 * archetype, either the model's own or the one named by its parent attribute. Each time the target
 * is shown and has an Animator, it fires one of two triggers. The choice depends on whether the
 * model's ID is already in a pipe-separated list of seen ownerships stored in preferences, and the
 * ID is added on first sight. Updates run on model change, on re-enable once a collection is
 * known, and on any update where the collection version changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.ids;
using phoenix.preferences;
using phoenix.attributes;

namespace phoenix.data.Shop
{
    class ShowOnArchetypeOwned : Subscriber<ArchetypeComponent>
    {
        private ulong cachedVersion;
        private Collection collection;
        private bool isValid;

        [SerializeField]
        private GameObject target;

        [SerializeField]
        private bool useParentID;
        
        private ArchetypeID archID;
        /// <summary>
        /// Resolves the ID to check on first use and caches it. modelChanged clears the cache so
        /// that a new model recomputes it.
        /// </summary>
        private ArchetypeID archIDToCheck
        {
            get
            {
                if (archID == null)
                {
                    archID = useParentID ? new ArchetypeID((Guid)model.GetAttribute<WrappedID>(PhoenixAttributes.Parent).Value) : model.ArchetypeID;
                }

                return archID;
            }
        }

        [SerializeField]
        [Tooltip("The animation paramater to trigger if this is a newly owned archetype.")]
        private string newArchetypeAnimParam = string.Empty;

        [SerializeField]
        [Tooltip("The animation parameter to trigger if the user has already seen the ownership animated.")]
        private string seenArchetypeAnimParam = string.Empty;

    protected override void onEnable()
        {
            base.onEnable();
            // collection stays null until the first modelChanged, so enabling before any model
            // arrives does nothing.
            if (collection != null)
            {
                updateTarget();
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            archID = null;
            collection = Collection.Find();
            updateTarget();
        }

        private bool getValid()
        {
            return collection.GetTotalCount(archIDToCheck) != 0;
        }

        protected override void update()
        {
            base.update();
            // modelChanged does not store the version, so the first update after it re-runs
            // updateTarget whenever the collection version differs from the stored one.
            if(collection != null && collection.Version != cachedVersion)
            {
                updateTarget();
                cachedVersion = collection.Version;
            }
        }

        private void updateTarget()
        {
            isValid = getValid();
            target.SetActive(isValid);

            if (isValid)
            {
                var animator = target.GetComponent<Animator>();
                if (animator != null)
                {
                    var seenProductOwnerships = new HashSet<string>(Prefs.Instance.SeenProductOwnerships.Get().Get().Split('|'));
                    // The seen list is keyed by the model's own ID, even when useParentID checks
                    // ownership through the parent.
                    var archIdString = model.ArchetypeID.ToString();

                    if (seenProductOwnerships.Contains(archIdString))
                    {
                        animator.SetTrigger(seenArchetypeAnimParam);
                    }
                    else
                    {
                        animator.SetTrigger(newArchetypeAnimParam);
                        seenProductOwnerships.Add(archIdString);
                        Prefs.Instance.SeenProductOwnerships.Set(string.Join("|", seenProductOwnerships.ToArray()));
                    }
                }
            }
        }
    }
}
