/*
 * Applies an attribute-removed message to the match entities. The constructor copies the entity ID
 * and attribute from the message, and apply removes that attribute. Removing the death-info
 * attribute from an entity that still exists also hands that entity to the death predictor for
 * reconciling.
 */
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.attributes.messages;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.data;
using solnerex.core.match.sequence;
using phoenix.attributes;
using phoenix.match.animation;

namespace phoenix.match.commands.message.entities
{
	public class RemoveAttribute : TemporallyEnforcedCommand
	{
		public readonly IAttributeDefinition Attribute;
		public readonly EntityID EntityID;

		[MessageCommandConstructor(IsOverride = true)]
		public RemoveAttribute(AttributeRemoved message)
		{
			EntityID = message.EntityID;
			Attribute = message.AttributeName;
		}

		protected override void apply()
		{
			Entities entities = EntitiesProvider.Find().Entities;
			entities.RemoveAttribute(EntityID, Attribute);

			EntityComponent entity;
			// The attributes are compared by key, not by definition, and the entity lookup runs
			// after the removal.
			if (Attribute.Key == PhoenixAttributes.DeathInfoAttr.Key && entities.All.TryGetValue(EntityID, out entity))
			{
				raiseFromTheDead(entity);
			}
		}

		private static void raiseFromTheDead(EntityComponent soul)
		{
			var river = Finder.FindOrThrow<DeathPredictor>();

			// Reconcile is only called for an entity that the predictor reports as waiting; any
			// other entity is left alone.
			if (river.IsWaitingForReconcile(soul))
			{
				river.Reconcile(soul);
			}
		}
	}
}
