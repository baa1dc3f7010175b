/*
 * Writes a card's Strength stat into the attached text area. A Strength of zero is hidden unless a
 * Weapon-subtype child card is attached and the card has positive Armor. The reported version adds
 * the version of the model entity's child list, so attaching or removing child cards also counts
 * as a change. modelChanged keeps that entity cached for the version check.
 */
using solnerex.core.match;
using solnerex.core.data.composition;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

[RequireComponent(typeof(FreeTypePluginTextArea))]
public sealed class PlayerStrengthRenderer : VersionedSubscriber<CardStatsData>
{
    private FreeTypePluginTextArea Strength;
    private EntityComponent modelEntity;

    public string StrengthDisplay
    {
        get { return Strength.Text; }
    }

    private void Awake()
    {
        Strength = GetComponent<FreeTypePluginTextArea>();
    }
    protected override ulong version
    {
        get
        {
            // Before any model is set the entity is null and only the base version counts; e.g.
            // base 7 plus children 3 gives 10.
            ulong childrenVersion = modelEntity == null ? 0 : modelEntity.Children.Version;
            return base.version + childrenVersion;
        }
    }

    protected override void modelChanged()
    {
        base.modelChanged();
        if (model != null)
        {
            var extents = model.GetOne<EntityComponent>();
            modelEntity = extents;
        }
    }

    private bool shouldHideStrength()
    {
        // Returns true, hiding the zero, unless a weapon with armor is found.
        bool haveWeaponAttached = haveWeaponAttachedGivingArmor();
        bool showArmorIfAny = !haveWeaponAttached;
        return showArmorIfAny;
    }

    private bool haveWeaponAttachedGivingArmor()
    {
        bool haveWeaponOrItem = false;
        bool weaponhasArmor = false;
        ReadOnlyVersionedList<EntityComponent> children = model.GetOne<EntityComponent>().Children;
        foreach(EntityComponent child in children)
        {
            if (child.Has<CardTypeData>() && child.GetOne<CardTypeData>().HasSubtype(Subtypes.Weapon))
            {
                haveWeaponOrItem = true;
                // One Weapon-subtype child is enough; the armor check below reads the model's own
                // Armor, not the child's.
                break;
            }
        }

        if (haveWeaponOrItem)
        {
            weaponhasArmor = model.Armor.HasValue && model.Armor.Value > 0;
        }

        return haveWeaponOrItem && weaponhasArmor;
    }

    protected override void dirtyUpdate()
    {
        string textToDisplay;
        int? strengthToDisplay = model.Strength;
        textToDisplay = strengthToDisplay.HasValue ? strengthToDisplay.ToString() : string.Empty;
        if(strengthToDisplay.HasValue && strengthToDisplay.Value == 0 && shouldHideStrength() )
        {
            strengthToDisplay = null;
        }

        Strength.Text = strengthToDisplay.HasValue ? textToDisplay : string.Empty;
    }
}
