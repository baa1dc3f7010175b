using phoenix.match.commands.sequences.logging;
using solnerex.core.match.commands;
using solnerex.core;
using solnerex.core.match.messages;

namespace phoenix.match.commands.message.entities
{
	public sealed class DestroyEntity : TemporallyEnforcedCommand
	{
		private readonly EntityDestroyed message;

		[MessageCommandConstructor(IsOverride = true)]
		public DestroyEntity(EntityDestroyed message)
		{
			this.message = message;
		}

		protected override void apply()
		{
			var animationMatchData = Finder.FindOrThrow<AnimationMatchData>();
            if (animationMatchData.Initialized)
			{
				animationMatchData.Entities.Remove(message.EntityID);
			} else {
				UnityEngine.Debug.LogError("AnimationMatchData is not initialized");
			}
		}

		public override string ToString()
		{
			return string.Concat(new object[]
			{
				"DestroyEntity: ", 
				this.message.EntityID, 
				" (", 
				LogEntities.NameFor(this.message.EntityID), 
				"). GameID ", 
				this.message.GameID
			});
		}
	}
}
