/*
 * Extension checks that tell whether a ModifyAttribute changes health, armor or death info, by
 * comparing its attribute name with the matching key. DamageSequence uses the death-info check to
 * find dying entities.
 */
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.match.commands.message.entities;
namespace phoenix.util
{
	public static class AttributeUtil
	{
		public static bool IsHealthAttribute(this ModifyAttribute modifier)
		{
			return modifier.AttributeName == PhoenixAttributes.Health.Key;
		}

		public static bool IsArmorAttribute(this ModifyAttribute modifier)
		{
			return modifier.AttributeName == PhoenixAttributes.Armor.Key;
		}

		public static bool IsDeathInfo(this ModifyAttribute modifier)
		{
			return modifier.AttributeName == PhoenixAttributes.DeathInfoAttr.Key;
		}
	}
}
