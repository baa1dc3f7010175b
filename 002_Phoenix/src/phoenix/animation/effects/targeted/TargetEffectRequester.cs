/*
 * Tracks targeted effects and places their visuals over cards that the RendererManager reports.
 * Each effect gets an EffectInstance stored at the same index in two parallel lists. CreateEffect
 * plays the source and then the projectile, ResolveEffect runs the optional pre-hit stages and
 * then the hit, and updateCards repositions live instances between card transforms and drops
 * completed ones. Prefabs are found in Resources by naming convention, with a per-player fallback.
 * start must run before any effect is created, since both coroutines use the RendererManager it
 * finds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;

using phoenix.animation.modules;
using phoenix.data;
using phoenix.match.animation.effects;

namespace phoenix.animation.effects.targeted
{
  // A request to RendererManager to render projectile and hit VFX on cards.
  internal sealed class TargetEffectRequester : RenderRequester
  {
    private const int cardLayers = 96;

    /// <summary>
    /// Added to the Y of both source and target transforms, so a card at y=0 yields effect
    /// endpoints at y=1.6.
    /// </summary>
    public float heightOffset = 1.6f;

    /// <summary>
    /// effects[i] and instances[i] belong together: entries are added and removed in pairs, and
    /// getInstance and updateCards rely on this alignment.
    /// </summary>
    private readonly List<TargetedEffect> effects = new List<TargetedEffect>();
    private readonly List<EffectInstance> instances = new List<EffectInstance>();

    private RendererManager rendererManagement;

    public override int Layer
    {
      get { return (int) RenderState.Selection; }
    }

    public void CreateEffect(TargetedEffect effect)
    {
      StartCoroutine(createEffect(effect));
    }

    private IEnumerator createEffect(TargetedEffect effect)
    {
      var instance = createInstance(effect, effect.Source);

      var cards = rendererManagement.GetCards(cardLayers);
      var config = default(VisibilityConfiguration);
      if (cards.TryGetValue(effect.Source, out config))
      {
        // Places the new instance at once when the source card is visible, rather than waiting for
        // the next updateCards.
        positionInstance(cards, instance);
      }

      // wait for the source to be active
      while (instance.Source.Blocking)
      {
        yield return null;
      }
      // then create the projectile.
      instance.Projectile.Play();
    }

    public void ResolveEffect(TargetedEffect effect)
    {
      StartCoroutine(resolveEffect(effect));
    }

    public void TerminateEffect(TargetedEffect effect)
    {
      // Effects that are not registered, such as ones already dropped by updateCards, are ignored.
      if (effects.Contains(effect))
      {
        var instance = getInstance(effect);
        instance.Terminate();
      }
    }

    public void RemoveAll()
    {
      // Only terminates; entries leave the lists later, in updateCards, once their instance
      // reports Completed.
      foreach (var effect in effects)
      {
        TerminateEffect(effect);
      }
    }

    private IEnumerator resolveEffect(TargetedEffect effect)
    {
      // We need to get the ref instance before (optional) waiting
      var instance = getInstance(effect);

      instance.Resolve();

      // first wait for source pre-hit. this begins the animation of the source; nothing else should happen before this.

      if (instance.PreHitSourcePrefab != null)
      {
        instance.PreHitSource = new EffectObject(makeInstance(instance.PreHitSourcePrefab));

        while (instance.PreHitSource.Blocking)
        {
          yield return null;
        }
      }

      var preHitProjectile = instance.PreHitProjectile;
      if (preHitProjectile != null)
      {

        // With no prefab, Duration stays 0, so InFlight turns false right after Play and only the
        // extra frame below is waited.
        preHitProjectile.Play();

        while (preHitProjectile.InFlight)
        {
          yield return null;
        }

        // there's a render consistency problem, so let's try just waiting one more frame
        yield return null;

        preHitProjectile.Complete();
      }

      // now hit

      var cards = rendererManagement.GetCards(cardLayers);
      var target = effect.Target;
      var config = default(VisibilityConfiguration);
      // Falls back to the target's parent entity when the target itself is not a tracked card; an
      // error is logged only when that parent exists but is not tracked either.
      if (!cards.TryGetValue(target, out config))
      {
        target = target.GetOne<EntityComponent>().Parent;
        if (target != null && !cards.TryGetValue(target, out config))
        {
          Debug.LogErrorFormat("Could not find target or its parent for effect. target: {0}", target);
        }
      }

      GameObject hitInstance = null;
      // Looked up for the original target without a missing-prefab warning; when no prefab is
      // found, the hit plays with a null object.
      var hitEffect = getEffectByName(effect.HitType, effect.Target, false);
      if (hitEffect != null)
      {
        hitInstance = makeInstance(hitEffect);
      }
      instance.Hit.Play(hitInstance);
    }
    
    private GameObject makeInstance(GameObject prefab)
    {
      return UnityEngine.Object.Instantiate<GameObject>(prefab);
    }

    protected override void start()
    {
      base.start();
      // Throws when no RendererManager exists, so both coroutines can use the field without
      // checking it.
      rendererManagement = Finder.FindOrThrow<RendererManager>();
    }

    private EffectInstance getInstance(TargetedEffect effect)
    {
      // Requires a registered effect; for any other effect IndexOf returns -1 and the list indexer
      // throws.
      return instances[effects.IndexOf(effect)];
    }

    private EffectInstance createInstance(TargetedEffect effect, DataComposition card)
    {
      // All three sound IDs are null when the effect has no SoundFX.
      var source = effect.SoundFX == null ? null : effect.SoundFX.SourceSound;
      var projectile = effect.SoundFX == null ? null : effect.SoundFX.ProjectileSound;
      var resolution = effect.SoundFX == null ? null : effect.SoundFX.ResolutionSound;

      // Missing source and projectile prefabs are warned about only in the editor.
      var prefabSource = getEffectByName(effect.SourceType, card, Application.isEditor);
      if (prefabSource != null)
      {
        // The source visual is instantiated now, while the projectile prefab is handed over as is
        // and instantiated by Projectile.Play.
        prefabSource = makeInstance(prefabSource);
        var prefabSourceModule = GameObjectUtil.GetComponentForced<AbilityAudioModule>(prefabSource);
        prefabSourceModule.Initialize(source, phoenix.audio.commands.CardVOAudioType.AbilitySource);
      }

      var prefabProjectile = getEffectByName(effect.PendingType, card, Application.isEditor);
      var projectileInstance = new Projectile(prefabProjectile, projectile);

      var hitInstance = new Hit(resolution);
      // Pre-hit names come from HitType: "slash" becomes "slash_pre" and "slash_source_pre", and
      // then the usual prefix rules apply.
      var preHitPrefab = getEffectByName(effect.HitType + "_pre", card, false);
      var preHitSourcePrefab = getEffectByName(effect.HitType + "_source_pre", card, false);
      var preHitProjectile = new Projectile(preHitPrefab, null);
      var instance = new EffectInstance(effect, prefabSource, projectileInstance, hitInstance, preHitProjectile, preHitSourcePrefab);

      effects.Add(effect);
      instances.Add(instance);

      // This back-link lets TargetedEffect's state properties read the instance.
      effect.Instance = instance;

      return instance;
    }

    // Uses string conventions to get the right prefab. Will return the SelectAoE child's animation if found.
    private GameObject getEffectByName(string name, DataComposition card, bool warnIfMissing = true)
    {
      var prefab = default(GameObject);
      if (!string.IsNullOrEmpty(name))
      {
        // The prefix is added only when missing, compared case-insensitively, so "burst" and
        // "stackFX_burst" both load "StackEffects/stackFX_burst".
        var nameFormat = "StackEffects/{0}";
        if (!name.StartsWith("stackFX_", StringComparison.OrdinalIgnoreCase))
        {
          nameFormat = "StackEffects/stackFX_{0}";
        }
        var prefabName = string.Format(nameFormat, name);
        prefab = Resources.Load(prefabName) as GameObject;

        if(prefab == null)
        {
          // The second try appends the controlling player's suffix, as in
          // "StackEffects/stackFX_burstP1"; when neither player controls the card, the same path
          // is loaded again.
          prefabName += ControllingPlayerSuffix(card.GetOne<EntityComponent>());
          prefab = Resources.Load(prefabName) as GameObject;
        }

        if (prefab != null)
        {
          // Some of these can be one of several AoE variants. We must ponder that...and then walk over to the child object prefab with the right animation. 
          var selectAoE = prefab.GetComponent<SelectAoE>();
          if (selectAoE != null)
          {
            // SelectAoE picks the variant for this card, replacing the container prefab.
            prefab = selectAoE.GetPrefab(card);
          }
        }
        else if (warnIfMissing)
        {
          Debug.LogWarning("Could not load effect: " + prefabName);
        }
      }

      return prefab;
    }

    protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
    {
      // Walks backwards so that RemoveAt does not shift entries not yet visited, and removes from
      // both lists to keep the indexes aligned.
      for (var i = instances.Count - 1; i >= 0; --i)
      {
        if (instances[i].Completed)
        {
          instances.RemoveAt(i);
          effects.RemoveAt(i);
        }
        else
        {
          positionInstance(cards, instances[i]);
        }
      }
    }

    private string ControllingPlayerSuffix(EntityComponent component)
    {
      var animationMatch = AnimationMatchData.Find();
      string suffix = string.Empty;

      if (component.ControlledBy(animationMatch.Player1Entity))
      {
        suffix = "P1";
      }
      else if (component.ControlledBy(animationMatch.Player2Entity))
      {
        suffix = "P2";
      }

      // Empty when the entity is controlled by neither player.
      return suffix;
    }

    private void positionInstance(IDictionary<DataComposition, VisibilityConfiguration> cards, EffectInstance instance)
    {
      if (instance == null)
      {
        Debug.LogError("TargetEffectRequester.positionInstance: instance is null, ignoring");
        return;
      }

      if (instance.Effect == null)
      {
        Debug.LogError("TargetEffectRequester.positionInstance: instance.Effect is null, ignoring");
        return;
      }
      var configuration = default(VisibilityConfiguration);
      if (cards.TryGetValue(instance.Effect.Source, out configuration))
      {
        // GlobalTransform is a value type, so offsetting start leaves the card's own transform
        // untouched.
        var start = configuration.Transform;
        start.position += new Vector3(0.0f, heightOffset, 0.0f);
        var target = instance.Effect.Target;
        var end = default(VisibilityConfiguration);
        // Uses the same parent fallback as resolveEffect, but here any miss aborts positioning for
        // this update.
        if (!cards.TryGetValue(target, out end))
        {
          var component = target.GetOne<EntityComponent>();
          target = component.Parent;
          if (target == null)
          {
            Debug.LogErrorFormat("Effect target ({0}) has no parent.", phoenix.match.logging.EntityLogger.Log(component));
            return;
          }
          if (!cards.TryGetValue(target, out end))
          {
            Debug.LogErrorFormat("The parent of effect target({0}) was not found.", phoenix.match.logging.EntityLogger.Log(component));
            return;
          }
        }

        var endT = end.Transform;
        endT.position += new Vector3(0, heightOffset, 0);

        // Source and pre-hit source visuals sit at the raised source point, projectiles fly
        // between the raised points, and the hit is placed at the target.
        if (instance.Source.gameObject != null)
          start.ApplyToTransform(instance.Source.gameObject.transform);
        if (instance.PreHitSource != null && instance.PreHitSource.gameObject != null)
          start.ApplyToTransform(instance.PreHitSource.gameObject.transform);
        instance.Projectile.Position(start, endT);
        if (instance.PreHitProjectile != null)
          instance.PreHitProjectile.Position(start, endT);
        instance.Hit.Position(endT);
      }
      else if (Application.isEditor)
      {
        // Missing source cards are reported only in the editor; elsewhere the instance is skipped
        // without a message.
        Debug.LogWarningFormat("DataComposition {0} does not exist in cards", instance.Effect.Source);
      }
    }
  }
}
