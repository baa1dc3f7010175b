using System.Collections;
using phoenix.match.prefabs;
using UnityEngine;
using solnerex.core.match.commands;
using solnerex.core.commands;
using phoenix.match.messages.effects;
using solnerex.core.match.messages;
using phoenix.match.animation;

namespace phoenix.match.commands.message.effects
{
	public class Delay : Command, IObserveContext
	{
		public readonly float DelayMagnitude;
		private const float DelaySeconds = 1f;
		private PrefabContext _context;

		[MessageCommandConstructor]
		public Delay(AIDelayEffect delay)
		{
			DelayMagnitude = delay.DelayMagnitude;
		}
		
		[MessageCommandConstructor]
		public Delay(AnimationDelayEffect delay)
		{
			DelayMagnitude = delay.Duration;
		}

		protected override IEnumerator execute()
		{
			if (!this._context.Tags.Contains("Replay"))
			{
				float start = Time.time;
				while (Time.time - start < this.DelayMagnitude*DelaySeconds)
				{
					yield return null;
				}
			}
		}

		public override string ToString()
		{
			return "Delay For: " + (this.DelayMagnitude * DelaySeconds);
		}

		public void SetContext(PrefabContext context)
		{
			_context = context;
		}
	}
}
