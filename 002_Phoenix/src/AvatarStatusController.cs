/*
 * Drives an avatar's Animator from the card data on the subscribed entity and from the match's
 * attack effects. Each update recomputes every flag from scratch and writes it as an Animator
 * bool, so the last Blades result is the only state kept between frames. The match data is looked
 * up once in start and read by the attack checks on every update. Stats and statuses come from the
 * entity itself, while the relic weapon and tiara checks scan its child entities.
 */
using solnerex.core.match;
using phoenix.data.Cards;
using phoenix.enums;
using solnerex.core;
using phoenix.data;
using UnityEngine;

public class AvatarStatusController : Subscriber<EntityComponent>
{		
	/// <summary>
	/// Parameter names are hashed once per type, so the per-frame SetBool calls do no string
	/// lookups.
	/// </summary>
	private static readonly int StrengthParam = Animator.StringToHash("Strength");
	private static readonly int ArmorParam = Animator.StringToHash("Armor");
	private static readonly int TiaraParam = Animator.StringToHash("Tiara");
	private static readonly int BladesParam = Animator.StringToHash("Blades");
	private static readonly int HasAegisParam = Animator.StringToHash("HasAegis");
    private static readonly int IsStunnedParam = Animator.StringToHash("IsStunned");
    private static readonly int IsAttackingWithRelicParam = Animator.StringToHash("IsAttackingDirectly");
    private static readonly int IsDefendingFromRelicParam = Animator.StringToHash("IsDefendingDirectlyRelic");
    
    public Animator animator;
	private AnimationMatchData match;
    private bool showBlades;
	
	private EntityComponent player { get { return model; } }
	
	protected override void start()
	{
        Finder.TryFind<AnimationMatchData>(out match);
	}
	
	protected override void update()
	{
        // The Strength pose turns on for either a relic weapon child or strength above zero, while
        // Blades needs strength above zero itself.
        bool hasStrength = hasRelicWeapon() || this.hasStrength();
		animator.SetBool(StrengthParam, hasStrength);
		animator.SetBool(ArmorParam, hasArmor());
		animator.SetBool(TiaraParam, showTiara());
		showBlades = this.AbleToAttack(match);
		animator.SetBool(BladesParam, showBlades);
		animator.SetBool(HasAegisParam, hasAegis());
        animator.SetBool(IsStunnedParam, isStunned());
        animator.SetBool(IsAttackingWithRelicParam, isAttackingWithRelicWeapon());
        animator.SetBool(IsDefendingFromRelicParam, isDefendingFromRelicWeapon());
	}
    
    private bool hasArmor()
    {
        CardStatsData stats;
        if (!player.TryGetOne(out stats))
        {
            return false;
        }

        // Missing stats, a null Armor or an armor of zero or less all count as no armor.
        return stats.Armor.HasValue && stats.Armor.Value > 0;
    }

	public bool AbleToAttack(AnimationMatchData match)
	{
		CardStatusData statuses;
		bool canAttack = false;
		
		if (this.player.TryGetOne(out statuses))
		{
			// All three must hold: the owner is the active player, strength is above zero, and the
			// last group passes when there are no statuses, the entity is not Exerted, or it is
			// already attacking. Example: an Exerted avatar with strength 2 on its owner's turn
			// shows blades only while the attack effects list it as attacking.
			canAttack = (this.model.OwningPlayerID == match.ActivePlayer &&
				this.hasStrength() &&
				(statuses.CardStatuses == null || !(statuses.CardStatuses.ArrayContains(Statuses.Exerted, StatusesComparer.Default))
                || match.AttackEffects.IsAttacking(player.EntityID)));
		}
			
		return canAttack;
	}

    private bool hasRelicWeapon()
    {
        bool hasWeapon = false;
        var children = player.Children;
        for (int i = 0; i < children.Count; ++i)
        {
            CardTypeData type;
            // The loop stops at the first child carrying CardTypeData, so only that child decides
            // the result, whether or not it is an avatar weapon.
            if (children[i].TryGetOne(out type))
            {
                hasWeapon = type.HasSubtype(Subtypes.Avatar) && type.HasSubtype(Subtypes.Weapon);
                break;
            }
        }

        return hasWeapon;
    }

	 private bool hasStrength()
    {
        CardStatsData stats;
        if (!model.TryGetOne(out stats))
        {
            return false;
        }

        return stats.Strength.HasValue && stats.Strength.Value > 0;
	}
		
	private bool showTiara()
	{
		int count = 0;
		
		count = 0;
		
		for(int i = 0; i < player.Children.Count; i++)
		{
			EntityComponent child = this.player.Children[i];			
			// Any child with a card type that is not an ability is enough to show the tiara.
			if(child.Has<CardTypeData>() && !child.IsAbility())
			{
				count++;
			}
		}
		
		return count > 0;
	}
	
	private bool hasAegis()
	{
		CardStatusData status;
		
		if(player.TryGetOne(out status) == false || status.CardStatuses == null)
		{
			return false;
		}
		
		return status.CardStatuses.ArrayContains(Statuses.Aegis, StatusesComparer.Default);
	}
    private bool isStunned()
    {
        CardStatusData status;

        if (player.TryGetOne(out status) == false || status.CardStatuses == null)
        {
            return false;
        }

        return status.CardStatuses.ArrayContains(Statuses.Stunned, StatusesComparer.Default);
    }
    private bool isAttackingWithRelicWeapon()
    {
        // True only when the entity is attacking and one of its attacks has the relic weapon
        // effect type; the defending check below mirrors this.
        return match.AttackEffects.IsAttacking(model.EntityID) &&
            match.AttackEffects.IsAttackingAnyWithSpecialType(model.EntityID, CombatEffectType.relicweapon);
    }
    private bool isDefendingFromRelicWeapon()
    {
        return match.AttackEffects.IsDefending(model.EntityID) &&
            match.AttackEffects.IsDefendingAnyWithSpecialType(model.EntityID, CombatEffectType.relicweapon);
    }
}
