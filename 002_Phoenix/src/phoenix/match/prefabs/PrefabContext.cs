/*
 * Holds the tag list used to choose a prefab. Each With method copies these tags into a new
 * context with the extra tags appended, so the context it is called on keeps its own tags.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.prefabs;
using UnityEngine;

namespace phoenix.match.prefabs
{
    /// The tags that say which prefab is wanted: a name, and the platform and locale it is shown on.
    public class PrefabContext : IPrefabContextTagSource
    {
        public PrefabContext(params string[] tags) : this((IEnumerable<string>)tags)
        {
        }

        public PrefabContext(IEnumerable<string> tags)
        {
            // ToList copies the given tags, so later changes to the caller's array or collection
            // do not reach this context.
            PrefabTags = tags.ToList();
        }

        public IEnumerable<string> PrefabTags { get; private set; }

        /// <summary>
        /// The cast holds because the constructor always stores a List. Adding through Tags changes
        /// this context in place, unlike the With methods.
        /// </summary>
        public ICollection<string> Tags { get { return (List<string>)PrefabTags; } }

        public PrefabContext WithTags(params string[] tags)
        {
            return new PrefabContext(PrefabTags.Concat(tags));
        }

        public PrefabContext WithPlatformContext()
        {
            return new PrefabContext(PrefabTags.Concat(new[] { Application.platform.ToString() }));
        }

        public PrefabContext WithLocaleOverrideContext()
        {
            return new PrefabContext(PrefabTags.Concat(new[] { TextLocalization.CurrentLocale.ToString() }));
        }
    }
}
