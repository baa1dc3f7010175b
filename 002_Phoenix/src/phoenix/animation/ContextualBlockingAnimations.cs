/*
 * Lets scene objects tagged "ContextualBlockingAnimations" list which TriggeredBlockingAnimation
 * belongs to which context string. FindAllInScene collects these components from every object with
 * the tag. GetContextualBlockingAnimations filters one component's entries by context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.animation
{
    public class ContextualBlockingAnimations : MonoBehaviour
    {
        #region Constants
        public const string TAG = "ContextualBlockingAnimations";
        #endregion

        #region Private Variables
        [SerializeField]
        List<AnimationsByContext> animsByContext;
        #endregion

        #region Static Methods
        public static IEnumerable<ContextualBlockingAnimations> FindAllInScene()
        {
            // Only tagged objects are searched, and Unity returns only active ones, so a component
            // on an untagged or inactive object is not found.
            var allAnims = GameObject.FindGameObjectsWithTag(TAG);
            return allAnims.SelectMany(obj => obj.GetComponents<ContextualBlockingAnimations>());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Matching ignores case, so "genericintrocontext" matches "GenericIntroContext". Entries
        /// with no animation are skipped. Returns a new list, which is empty when nothing matches.
        /// </summary>
        public IEnumerable<TriggeredBlockingAnimation> GetContextualBlockingAnimations(string contextTag)
        {
            List<TriggeredBlockingAnimation> anims = new List<TriggeredBlockingAnimation>();
            foreach (var animByContext in animsByContext)
            {
                if (animByContext.Animation == null)
                {
                    continue;
                }
                if (String.Equals(animByContext.Context, contextTag, StringComparison.OrdinalIgnoreCase))
                {
                    anims.Add(animByContext.Animation);
                }
            }
            return anims;
        }
        #endregion

        #region Inner and Anonymous Classes
        /// <summary>
        /// Marked Serializable so the context and animation pairs can be edited in the Inspector
        /// list.
        /// </summary>
        [Serializable]
        class AnimationsByContext
        {
            public string Context;
            public TriggeredBlockingAnimation Animation;
        }
        #endregion
    }
}
