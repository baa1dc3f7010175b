/*
 * Spawns a floating number effect on an entity through EffectManager, placed where the entity's
 * card stands at render layer 96 (the value of RenderIndex.Background) and tracking its position.
 * PlayDamage and PlayHeal differ only in prefab and sign. For example, 5 damage shows "-5" and 3
 * healing shows "+3".
 */
using solnerex.core;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.match.animation.effects
{
    /// Shows the damage an entity takes and the health it gains: the scene's number effect over it, its text "-N" or "+N".
    public class DamageEffects : MonoBehaviour
    {
        [SerializeField]
        private GameObject DamagePrefab;

        [SerializeField]
        private GameObject HealPrefab;

        public void PlayDamage(EntityComponent entity, int damage)
        {
            show(entity, DamagePrefab, "-" + damage);
        }

        public void PlayHeal(EntityComponent entity, int amount)
        {
            show(entity, HealPrefab, "+" + amount);
        }

        private static void show(EntityComponent entity, GameObject prefab, string amount)
        {
            VisibilityConfiguration configuration;
            // With no prefab assigned, nothing is spawned.
            if (prefab == null)
            {
                return;
            }
            // An entity with no card at that layer gets a default VisibilityConfiguration, so the
            // effect is still spawned.
            if (!Finder.FindOrThrow<RendererManager>().GetCards(96).TryGetValue(entity, out configuration))
            {
                configuration = new VisibilityConfiguration();
            }
            var effect = EffectManager.Get().CreateEffect(entity, prefab, configuration, true);
            // Inactive children are searched too; a prefab without a Text still plays, just with
            // no number.
            var text = effect.gameObject.GetComponentInChildren<Text>(true);
            if (text != null)
            {
                text.text = amount;
            }
        }
    }
}
