using System.Collections.Generic;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.animation
{
    /// The entities whose death the client showed ahead of the server (their burn-out as the damage lands), waiting
    /// until the server's own account of it reconciles them: their real death, or their revival.
    public class DeathPredictor : MonoBehaviour
    {
        /// <summary>
        /// A set, so predicting the same entity twice keeps one entry, and a single Reconcile
        /// clears it.
        /// </summary>
        private readonly HashSet<EntityComponent> predicted = new HashSet<EntityComponent>();

        public void PredictDeath(EntityComponent entity)
        {
            predicted.Add(entity);
        }

        /// <summary>
        /// True from PredictDeath until Reconcile or ReconcileAll.
        /// </summary>
        public bool IsWaitingForReconcile(EntityComponent entity)
        {
            return predicted.Contains(entity);
        }

        /// The server has told what became of the entity.
        public void Reconcile(EntityComponent entity)
        {
            predicted.Remove(entity);
        }

        /// The animated match was rebuilt from the true one: no prediction stands.
        public void ReconcileAll()
        {
            predicted.Clear();
        }
    }
}
