/*
 * Builds clip names from the entity's AudioItem attribute plus a suffix, preloads those clips from
 * Resources and plays them through AudioController under the same names. Both paths look up the
 * EntityComponent in the owning composition on each call. With no composition, no entity or a null
 * item, they do nothing.
 */
using phoenix.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match
{
    /// The sounds of an entity on the board, named after its AudioItem: "<item>_Draw", "<item>_Attack", "<item>_Death".
    public class SoundPack : DataComponent
    {
        private static readonly string[] Kinds = { "Draw", "Attack", "Death" };

        /// Loads the entity's sounds ahead of their playing.
        public void Preload()
        {
            var item = audioItem();
            if (item == null) return;
            foreach (var kind in Kinds)
            {
                // The returned clip is not kept; loading happens only ahead of the play calls,
                // which look the clip up again by the same name.
                Resources.Load<AudioClip>(item + "_" + kind);
            }
        }

        public void PlayDrawSound() { play("Draw"); }

        public void PlayAttackSound() { play("Attack"); }

        public void PlayDeathSound() { play("Death"); }

        private void play(string kind)
        {
            var item = audioItem();
            if (item != null)
            {
                AudioController.Play(item + "_" + kind);
            }
        }

        private string audioItem()
        {
            var entity = Composition != null ? Composition.TryGetOne<EntityComponent>() : null;
            return entity != null ? entity.GetAttribute(PhoenixAttributes.AudioItem).Value : null;
        }
    }
}
