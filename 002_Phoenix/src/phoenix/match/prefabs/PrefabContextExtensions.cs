using phoenix.data;
using phoenix.data.Cards;
using solnerex.core;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.prefabs
{
    /// The effects chosen by their context: the card's own tags, and an instance of the prefab the scene's loader picks.
    public static class PrefabContextExtensions
    {
        /// Adds the card's side ("Player1" or "Player2", by who controls it) and its type.
        public static PrefabContext WithCardContext(this PrefabContext context, EntityComponent entity, AnimationMatchData match)
        {
            context = context.WithTags(entity.ControlledByPlayer1(match) ? "Player1" : "Player2");
            CardTypeData type;
            // No type tag is added when the card has no CardTypeData or its type is unset.
            if (entity.TryGetOne(out type) && type.CardType.HasValue)
            {
                context = context.WithTags(type.CardType.Value.ToString());
            }
            return context;
        }

        /// A new instance of the effect the scene's PrefabLoader holds for the context, or null when it holds none.
        public static RenderAnimator GetEffectInstance(this PrefabContext context)
        {
            PrefabLoader loader;
            // A scene without a PrefabLoader yields null, the same as a missing prefab.
            if (!Finder.TryFind(out loader)) return null;
            var prefab = loader.GetPrefab(context);
            if (prefab == null) return null;
            // The whole prefab GameObject is cloned; the result is null when its root has no
            // RenderAnimator.
            return Object.Instantiate(prefab.gameObject).GetComponent<RenderAnimator>();
        }
    }
}
