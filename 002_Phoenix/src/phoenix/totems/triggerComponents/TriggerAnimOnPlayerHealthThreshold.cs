using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.enums;
using phoenix.match;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.totems.triggerComponents
{
    /// <summary>
    /// A view which sets a trigger on the given animator when a player's health dips below or above a given threshold.
    /// </summary>
    public class TriggerAnimOnPlayerHealthThreshold : VersionedView<IAttribute<int?>>
    {
        /// <summary>
        /// The animator on which to set the designated trigger.
        /// </summary>
        [SerializeField, Tooltip("The animator on which to set the designated trigger.")]
        private Animator animator;

        /// <summary>
        /// The player whose health should be monitored.
        /// </summary>
        [SerializeField, Tooltip("The player whose health should be monitored.")]
        private Player player;

        /// <summary>
        /// The health threshold at which to trigger the animation.
        /// </summary>
        [SerializeField, Tooltip("The health threshold at which to trigger the animation.")]
        private int healthThreshold;

        /// <summary>
        /// The trigger to set on the animator when the health goes below the specified threshold.
        /// </summary>
        [SerializeField, Tooltip("The trigger to set on the animator when the health goes below the specified threshold.")]
        private string belowThresholdTrigger = string.Empty;

        /// <summary>
        /// The trigger to set on the animator when the health goes above the specified threshold.
        /// </summary>
        [SerializeField, Tooltip("The trigger to set on the animator when the health goes above the specified threshold.")]
        private string aboveThresholdTrigger = string.Empty;

        /// <summary>
        /// Health seen at the previous update. Triggers fire only when the threshold is crossed,
        /// not on every update that stays on one side.
        /// </summary>
        private int lastHealth;

        /// <summary>
        /// Sets up the Model.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            PhoenixEntities phoenixEntities = solnerex.core.Finder.FindOrThrow<AnimationMatchData>().Entities;
            // Any Player value other than Player1 reads Player2's data.
            var playerMatchData = this.player == Player.Player1 ? phoenixEntities.Player1.Player : phoenixEntities.Player2.Player;

            this.Model = playerMatchData.GetAttribute<int?>(PhoenixAttributes.Health);
            // A null health counts as 0. Seeding from the current value means the starting state
            // fires no trigger.
            this.lastHealth = this.Model.Value ?? 0;
        }

        /// <summary>
        /// Set our animator triggers if necessary when we get an update.
        /// </summary>
        protected override void dirtyUpdate()
        {
            int healthValue = this.Model.Value ?? 0;
            // The threshold itself counts as "below". With threshold 10, going 12 to 10 fires the
            // below trigger and 10 to 11 fires the above trigger. Staying at 5 through several
            // updates fires nothing.
            if (healthValue <= this.healthThreshold && this.lastHealth > this.healthThreshold)
            {
                this.animator.SetTrigger(this.belowThresholdTrigger);
            }
            else if (healthValue > this.healthThreshold && this.lastHealth <= this.healthThreshold)
            {
                this.animator.SetTrigger(this.aboveThresholdTrigger);
            }

            // Stored after the comparison, so the next update compares against this value.
            this.lastHealth = healthValue;
        }
    }
}
