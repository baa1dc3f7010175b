using System.Collections.Generic;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.animation
{
    /// The entities the client has shown dying before the server's word on them: the stack's top card area leaves
    /// them hidden until they are reconciled.
    public class DeathPredictor : MonoBehaviour
    {
        private readonly HashSet<EntityID> predicted = new HashSet<EntityID>();

        public void PredictDeath(EntityComponent entity)
        {
            predicted.Add(entity.EntityID);
        }

        public bool IsWaitingForReconcile(EntityComponent entity)
        {
            return predicted.Contains(entity.EntityID);
        }

        /// The server's state stands for every entity again.
        public void ReconcileAll()
        {
            predicted.Clear();
        }
    }
}
