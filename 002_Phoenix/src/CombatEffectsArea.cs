/*
 * Draws hover and link effects on match cards. Each render update finds the entity under the
 * gamepad highlight, the mouse cursor or a press. It looks up whom that entity attacks or blocks
 * in the match's attack pairs and spawns looping effect objects on those cards. Defender, attacker
 * and link effects live in three dictionaries keyed by entity ID, and per-update sets decide which
 * IDs keep an effect. Pairs added with BumpPair stay highlighted until UnbumpPair removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.animation;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match.animation.effects;
using phoenix.match.selection;

public sealed class CombatEffectsArea : RenderRequester
{
    private EntityComponent                               entity;
    private EntityInPlayData                              inPlayData;
    private InputManager                                  input;
    private AnimationMatchData                            match;
    private solnerex.core.match.selection.Selection           selection;
    private PlaymatInputEventHandler                      playmatInputEventHandler;
    public override int                                   Layer { get { return 1 << 7; } }
    private GameObject                                    _linkPrefab;
    private GameObject                                    _defenderPrefab;
    private GameObject                                    _attackerPrefab;
    /// <summary>
    /// Scratch list that buildMouseOverList fills with the hovered entity's own side; it is merged
    /// into a mouse-over set and cleared within the same update.
    /// </summary>
    private readonly List<EntityID>                       _internalMouseOverList        = new List<EntityID>();
    /// <summary>
    /// Live effect objects per entity; an entry is destroyed in cleanupEffects once its ID is
    /// missing from the matching affected list.
    /// </summary>
    private readonly Dictionary<EntityID, EffectObject>   attackEffects                 = new Dictionary<EntityID, EffectObject>();
    private readonly Dictionary<EntityID, EffectObject>   defendEffects                 = new Dictionary<EntityID, EffectObject>();
    /// <summary>
    /// Per-update lists of every ID that should carry a defender or attacker effect, also read by
    /// isInCombat.
    /// </summary>
    private readonly List<EntityID>                       affectedAttackers             = new List<EntityID>();
    private readonly List<EntityID>                       affectedDefenders             = new List<EntityID>();
    private readonly HashSet<EntityID>                    emptyList                     = new HashSet<EntityID>();
    private Dictionary<EntityID, EffectObject>            linkEffects                   = new Dictionary<EntityID, EffectObject>();
    private readonly HashSet<EntityID>                    mouseOverAttackers            = new HashSet<EntityID>();
    private readonly HashSet<EntityID>                    mouseOverDefenders            = new HashSet<EntityID>();
    private readonly HashSet<EntityID>                    mouseOverLinks                = new HashSet<EntityID>();
    private readonly HashSet<EntityID>                    multiBlockAttackers           = new HashSet<EntityID>();
    private readonly HashSet<EntityID>                    multiBlockDefenders           = new HashSet<EntityID>();
    private readonly List<EntityID>                       shownLinks                    = new List<EntityID>();
    private readonly List<EntityID>                       bumpedBlockers                = new List<EntityID>();
    private readonly List<EntityID>                       bumpedAttackers               = new List<EntityID>();
    private List<EntityID>                                removeIDs                     = new List<EntityID>();


    #region Unity

    public CombatEffectsArea()

    {
    }

    /// <summary>
    /// The two lists are unioned into the mouse-over sets on every update, so both cards stay
    /// highlighted whatever the pointer touches.
    /// </summary>
    public void BumpPair(EntityID attacker, EntityID blocker)
    {
        bumpedBlockers.Add(blocker);
        bumpedAttackers.Add(attacker);
    }

    /// <summary>
    /// List.Remove drops only the first match, so a pair bumped twice stays highlighted until it is
    /// unbumped twice; removing an absent ID does nothing.
    /// </summary>
    public void UnbumpPair(EntityID attacker, EntityID blocker)
    {
        bumpedBlockers.Remove(blocker);
        bumpedAttackers.Remove(attacker);
    }

    /// <summary>
    /// Selection and match are looked up with TryFind, while a missing PlaymatInputEventHandler
    /// throws here; the three prefabs are fetched once by name and reused for every effect.
    /// </summary>
    protected override void start()
    {
        Finder.TryFind(out selection);
        Finder.TryFind(out match);
        input = InputManager.Find();
        playmatInputEventHandler = Finder.FindOrThrow<PlaymatInputEventHandler>();
        _linkPrefab = EffectLookup.Get().GetEffectPrefab("LinkedCard");
        _defenderPrefab = EffectLookup.Get().GetEffectPrefab("DefenderTargetedLoop");
        _attackerPrefab = EffectLookup.Get().GetEffectPrefab("AttackerTargetedLoop");
    }


    protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
    {
        // While the match has no attack effects nothing is rebuilt or cleaned up, so existing
        // effect objects stay as they are.
        if (match.AttackEffects == null) return;    
        resetLists();
        entity = null;
        // Gamepad input uses the playmat's highlighted unit; otherwise the cursor hit wins, and
        // without one, the first press whose hit resolves to an entity.
        if (EventSystem.current.GetCurrentModuleType() == InputModuleType.Gamepad)
        {
            entity = playmatInputEventHandler.HighlightedUnitEntity;
        }
        else
        {
            if (input.Cursor != null && input.Cursor.Value.Hit != null)
            {
                entity = getEntityFromHit(input.Cursor.Value.Hit.Value);
            }
            else
            {
                for (int ip = 0; ip < input.Presses.Count; ip++)
                {
                    Press press = input.Presses[ip];
                    if (press.Current.Hit != null)
                    {
                        entity = getEntityFromHit(press.Current.Hit.Value);
                        if (entity != null)
                            break;
                    }
                }
            }
        }
        if (entity != null)
        {
            // An entity attacking or defending with any killer or relicweapon effect gets no hover
            // highlight and falls through to the clearing branch.
            if (match.AttackEffects.IsAttacking(entity.EntityID) && !match.AttackEffects.IsAttackingAnyWithSpecialType(entity.EntityID, CombatEffectType.killer) && !match.AttackEffects.IsAttackingAnyWithSpecialType(entity.EntityID, CombatEffectType.relicweapon))
            {
                // Hovering an attacker puts its blockers into mouseOverDefenders and the attacker
                // itself, through the scratch list, into mouseOverAttackers.
                buildMouseOverList(entity, match.AttackEffects.DefenderPairs, mouseOverDefenders, false, _internalMouseOverList);
                mouseOverAttackers.NonAllocatingUnionWith(_internalMouseOverList);
            }
            else if (match.AttackEffects.IsDefending(entity.EntityID) && !match.AttackEffects.IsDefendingAnyWithSpecialType(entity.EntityID, CombatEffectType.killer) && !match.AttackEffects.IsDefendingAnyWithSpecialType(entity.EntityID, CombatEffectType.relicweapon))
            {
                // Hovering a blocker puts the attacker it blocks into mouseOverAttackers and every
                // blocker of that attacker into mouseOverDefenders.
                buildMouseOverList(entity, match.AttackEffects.DefenderPairs, mouseOverAttackers, true, _internalMouseOverList);
                mouseOverDefenders.NonAllocatingUnionWith(_internalMouseOverList);
            }
            else
            {
                mouseOverAttackers.Clear();
                mouseOverDefenders.Clear();
            }
            _internalMouseOverList.Clear();
        }
        else
        {
            mouseOverAttackers.Clear();
            mouseOverDefenders.Clear();
        }
        mouseOverDefenders.NonAllocatingUnionWith(bumpedBlockers);
        mouseOverAttackers.NonAllocatingUnionWith(bumpedAttackers);
        // Multi-block sets are built only while the current offer is a hinted entity selection;
        // otherwise they stay empty from resetLists.
        if (entity != null && selection.CurrentOffer as IHintedEntitySelection != null)
        {
            if (mouseOverDefenders.Count > 0)
                buildMultiblockList(match.AttackEffects.DefenderPairs, multiBlockDefenders, entity, false);
            else
                multiBlockDefenders.Clear();
            if (mouseOverAttackers.Count > 0)
                buildMultiblockList(match.AttackEffects.DefenderPairs, multiBlockAttackers, entity, true);
            else
                multiBlockAttackers.Clear();
        }
        // Defenders go before attackers, and both before createlinks, which reads the affected
        // lists through isInCombat.
        showCombatEffects(cards, mouseOverDefenders, multiBlockDefenders, affectedDefenders, _defenderPrefab, defendEffects);
        showCombatEffects(cards, mouseOverAttackers, multiBlockAttackers, affectedAttackers, _attackerPrefab, attackEffects);
        createlinks();
        showEffects(cards, mouseOverLinks, emptyList, shownLinks, _linkPrefab, linkEffects);
        cleanup();
    }

    private void createlinks()
    {
        // Without a hovered entity mouseOverLinks stays empty from resetLists, so cleanup removes
        // every link effect.
        if (entity != null)
        {
            if (entity.TryGetOne(out inPlayData) && inPlayData.LinkedCards != null && inPlayData.LinkedCards.Length > 0)
            {
                // The hovered card gets a link effect only if it carries no attack or defend
                // effect this update.
                if (!isInCombat(entity.EntityID))
                {
                    mouseOverLinks.Add(entity.EntityID);
                }
                foreach (EntityID etID in inPlayData.LinkedCards)
                {
                    mouseOverLinks.Add(etID);
                }
            }
            else
                mouseOverLinks.Clear();
        }
    }


    private void cleanup()
    {
        cleanupEffects(affectedDefenders, defendEffects);
        cleanupEffects(affectedAttackers, attackEffects);
        cleanupEffects(shownLinks, linkEffects);
    }

    /// <summary>
    /// Two passes are needed because removing entries from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    private void cleanupEffects(ICollection<EntityID> affected, Dictionary<EntityID, EffectObject> effects)
    {
        foreach (var e in effects)
        {
            EntityID id = e.Key;
            if (!affected.Contains(id))
            {
                removeIDs.Add(id);
            }
        }
        foreach (EntityID id in removeIDs)
        {
            Destroy(effects[id].gameObject);
            effects.Remove(id);
        }
        removeIDs.Clear();
    }

    /// <summary>
    /// Fills affected with the multi-block IDs, then the mouse-over IDs, and creates an effect for
    /// each ID that has none. Both the attack and defend dictionaries are checked, so an entity
    /// already showing either kind gets no second effect. Existing effects are not repositioned.
    /// </summary>
    private void showCombatEffects(IDictionary<DataComposition, VisibilityConfiguration> cards, HashSet<EntityID> mouseOver, HashSet<EntityID> multiBlock,
        List<EntityID> affected, GameObject effect, Dictionary<EntityID, EffectObject> effects)
    {
        affected.Clear();
        foreach (EntityID id in multiBlock)
            affected.Add(id);
        foreach (EntityID id in mouseOver)
            affected.Add(id);
        foreach (var e in affected)
        {
            if (!attackEffects.ContainsKey(e) && !defendEffects.ContainsKey(e))
            {
                EntityComponent other = match.Entities.All[e];
                var go = EffectManager.Get().CreateEffect(other, effect, cards[other], true);
                effects.Add(e, go);
            }
        }
    }

    /// <summary>
    /// Only the target dictionary is checked here; an existing effect gets its card's current
    /// transform reapplied each update, so link effects follow their cards.
    /// </summary>
    private void showEffects(IDictionary<DataComposition, VisibilityConfiguration> cards, IEnumerable<EntityID> mouseOver, IEnumerable<EntityID> multiBlock,
        List<EntityID> affected, GameObject effect, IDictionary<EntityID, EffectObject> effects)
    {
        affected.Clear();
        affected.AddRange(multiBlock);
        affected.AddRange(mouseOver);
        foreach (var e in affected)
        {
            EntityComponent other = match.Entities.All[e];
            EffectObject existingObject;
            if (!effects.TryGetValue(e, out existingObject))
            {
                var go = EffectManager.Get().CreateEffect(other, effect, cards[other], false);
                effects.Add(e, go);
            }
            else
            {
                var transform = cards[other].Transform;
                transform.ApplyToTransform(existingObject.gameObject.transform);
            }
        }
    }

    /// <summary>
    /// Example with pairs (D1,A1), (D2,A1), (D3,A2). With isDefender false and A1 hovered, id stays
    /// A1, D1 and D2 go to mouseOverList, and A1 goes to friendlies twice. With isDefender true and
    /// D1 hovered, the pair keyed D1 sets id to A1, A1 goes to mouseOverList, and D1 and D2 go to
    /// friendlies.
    /// </summary>
    private void buildMouseOverList(EntityComponent mousedOver, IEnumerable<KeyValuePair<EntityID, EntityID>> pairs, HashSet<EntityID> mouseOverList, bool isDefender, ICollection<EntityID> friendlies)
    {
        EntityID id = mousedOver.EntityID;
        if (isDefender)
        {
            foreach (KeyValuePair<EntityID, EntityID> p in pairs)
            {
                if (p.Key == mousedOver.EntityID)
                {
                    id = p.Value;
                    break;
                }
            }
        }
        foreach (KeyValuePair<EntityID, EntityID> p in pairs)
        {
            if (p.Value == id)
            {
                EntityID enemy = isDefender ? p.Value : p.Key;
                EntityID friendly = !isDefender ? p.Value : p.Key;
                mouseOverList.Add(enemy);
                friendlies.Add(friendly);
            }
        }

    }

    /// <summary>
    /// Each attacker's membership ends up decided by the last pair that names it; isAttack swaps
    /// which side counts as attacker. Example with isAttack false, pairs (D1,A1), (D2,A1) and
    /// blockEntity D1: the first pair adds A1, and the second removes it.
    /// </summary>
    private static void buildMultiblockList(IEnumerable<KeyValuePair<EntityID, EntityID>> pairs, ICollection<EntityID> multiBlockList, EntityComponent blockEntity, bool isAttack)
    {
        foreach (KeyValuePair<EntityID, EntityID> pair in pairs)
        {
            EntityID attacker = isAttack ? pair.Key : pair.Value;
            EntityID blocker = isAttack ? pair.Value : pair.Key;
            if (!multiBlockList.Contains(attacker) && blockEntity.EntityID == blocker)
            {
                multiBlockList.Add(attacker);
            }
            else if (multiBlockList.Contains(attacker) && blockEntity.EntityID != blocker)
            {
                multiBlockList.Remove(attacker);
            }
        }
    }
    #endregion

    #region Convenience Functions
    private void resetLists()
    {
        mouseOverDefenders.Clear();
        multiBlockDefenders.Clear();
        affectedDefenders.Clear();
        mouseOverAttackers.Clear();
        multiBlockAttackers.Clear();
        affectedAttackers.Clear();
        mouseOverLinks.Clear();
        shownLinks.Clear();
    }

    private bool isInCombat(EntityID id)
    {
        return affectedAttackers.Contains(id) || affectedDefenders.Contains(id);
    }

    /// <summary>
    /// Searches the hit's first transform and its parents for a SubscriptionProvider; returns null
    /// when no provider with data is found.
    /// </summary>
    private static EntityComponent getEntityFromHit(InputHit hit)
    {
        EntityComponent entity = null;
        Transform t = hit.Transforms[0];
        if (t != null)
        {
            var sp = t.GetComponentInParent<SubscriptionProvider>();
            if (sp != null && sp.Data != null)
                entity = sp.Data.TryGetOne<EntityComponent>();
        }
        return entity;
    }
    #endregion


}
