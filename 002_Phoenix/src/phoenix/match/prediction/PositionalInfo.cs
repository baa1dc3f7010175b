/*
 * Records a predicted card's position, its velocity and the effect shown for it, stamped with
 * Time.time at construction; Cleanup destroys that effect's GameObject.
 */
using UnityEngine;

namespace phoenix.match.prediction
{
	public sealed class PositionalInfo
	{
		public readonly RenderAnimator Effect;

		public GlobalTransform Position;
		public Vector3 Velocity;
		public readonly float PredictionTime;
		public bool Predicted;

		public PositionalInfo(GlobalTransform position, Vector3 velocity, RenderAnimator dissolve)
		{
			Position = position;
			Velocity = velocity;
			Effect = dissolve;
			PredictionTime = Time.time;
		}

		public void Cleanup()
		{
			if (Effect != null && Effect.gameObject != null)
			{
				UnityEngine.Object.Destroy(Effect.gameObject);
			}
		}
	}
}
