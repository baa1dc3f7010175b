/*
 * Thin front over the serialized PlayPurgatory. A predicted play places the entity in purgatory,
 * and reconciling grants clemency before removing it. An entity counts as awaiting reconciliation
 * while purgatory reports it has sinned.
 */
using solnerex.core.match.commands;
using phoenix.match.prediction;
using phoenix.match.prefabs;
using UnityEngine;

namespace phoenix.match.clickanddrag
{
	public class PlayPredictor : MonoBehaviour
	{
		[SerializeField]
		private PlayPurgatory Purgatory;

		public PredictPlayCommand GetPredictPlay(solnerex.core.match.EntityComponent entity, Vector3 dragVelocity)
		{
			return Purgatory.PlaceInPurgatory(entity, dragVelocity);
		}

		public void ReconcilePlay(solnerex.core.match.EntityComponent entity, bool forceRemoveEffect)
		{
			Purgatory.GrantClemency(entity);
			Purgatory.RemoveFromPurgatory(entity, forceRemoveEffect);
		}

		public bool AwaitingReconciliation(solnerex.core.match.EntityComponent entity)
		{
			return Purgatory.HasSinned(entity);
		}

		public RenderAnimator GetEffect(solnerex.core.match.EntityComponent entity)
		{
			return Purgatory.GetEffect(entity);
		}
	}
}
