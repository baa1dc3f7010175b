using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using phoenix.match;
using UnityEngine;
using solnerex.core.data.composition;

namespace phoenix.totems.triggerComponents
{
    /// <summary>
    /// A view which sets a trigger on animator when an archetype of the given type is played.
    /// </summary>
    public class TriggerAnimOnArchetypePlayed : MonoBehaviour, IVersionedModel
    {
        /// <summary>
        /// Inner struct for specifying an ArchetypePlayedTrigger.
        /// </summary>
        [Serializable]
        public struct ArchetypePlayedTrigger
        {
            /// <summary>
            /// Which archetype this trigger applies to.
            /// </summary>
            [Tooltip("Which archetype this trigger applies to.")]
            public string ArchetypeID;

            /// <summary>
            /// The trigger to set on the animator when this archetype is played.
            /// </summary>
            [Tooltip("The trigger to set on the animator when this archetype is played.")]
            public string Trigger;
        }

        /// <summary>
        /// The animator on which to set the designated trigger.
        /// </summary>
        [SerializeField, Tooltip("The animator on which to set the designated trigger.")]
        private Animator animator;

        /// <summary>
        /// The list of triggers for different archetypes.
        /// </summary>
        [SerializeField, Tooltip("The list of triggers for different archetypes.")]
        private ArchetypePlayedTrigger[] triggers = new ArchetypePlayedTrigger[0];

        /// <summary>
        /// Both fields are set in Start and read by Version.
        /// </summary>
        private solnerex.core.match.EntityComponent playerOneField;

        private solnerex.core.match.EntityComponent playerTwoField;

        /// <summary>
        /// Entities on the fields at the last version change; compared against the current entities
        /// to find newly played ones.
        /// </summary>
        private List<solnerex.core.match.EntityComponent> cachedFieldEntities = new List<solnerex.core.match.EntityComponent>();

        /// <summary>
        /// Starts at zero, so once the version is nonzero, entities already on the fields count as
        /// newly played.
        /// </summary>
        private ulong cachedVersion;

        /// <summary>
        /// The current version of data
        /// </summary>
        public ulong Version
        {
            get
            {
                // The sum changes whenever either field's version changes, which is all Update
                // checks.
                return this.playerOneField.Version + this.playerTwoField.Version;
            }
        }

        void Start()
        {
            var matchData = Finder.TryFind<AnimationMatchData>();
            if (matchData == null)
            {
                // Without match data there are no fields to watch, and Version would fail on them,
                // so Update is turned off.
                enabled = false;
                return;
            }

            playerOneField = matchData.Entities.Player1.Field;
            playerTwoField = matchData.Entities.Player2.Field;
        }

        private void Update()
        {
            // Skips all work on frames where neither field changed.
            if (this.Version != this.cachedVersion)
            {
                // Get the entities currently on both players' fields.
                List<solnerex.core.match.EntityComponent> fieldEntities = this.playerOneField.Children.Concat(this.playerTwoField.Children).ToList();

                // Find the entities that were not on the fields from the last time we checked.
                solnerex.core.match.EntityComponent[] newEntities = fieldEntities.Except(this.cachedFieldEntities).ToArray();

                // Loop through the new entities in descending order to set the trigger for the most recent one played.
                for (int i = newEntities.Length - 1; i >= 0; i--)
                {
                    // Check our trigger mapping to see if we have a trigger for this archetype.
                    string entityArchIdString = newEntities[i].GetOne<ArchIdData>().ArchetypeID.ToString();
                    // Newest entities are checked first; only the first one with a mapped
                    // archetype fires, so several played at once set a single trigger.
                    if (this.triggers.Any(t => t.ArchetypeID == entityArchIdString))
                    {
                        // Loop through our triggers, set the trigger for the played archetype, and reset all the others.
                        foreach (ArchetypePlayedTrigger trigger in this.triggers)
                        {
                            if (trigger.ArchetypeID == entityArchIdString)
                            {
                                animator.SetTrigger(trigger.Trigger);
                            }
                            else
                            {
                                // Resetting the other triggers keeps a stale one from firing after
                                // this one.
                                animator.ResetTrigger(trigger.Trigger);
                            }
                        }

                        break;
                    }
                }

                // Update our cache of entites on the fields.
                this.cachedFieldEntities = fieldEntities;

                // Update our cache of versions of the local list of data
                this.cachedVersion = this.Version;
            }
        }
    }
}
