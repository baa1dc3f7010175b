/*
 * Sets the HasKeywords animator bool to whether any keyword in the card text is one the serialized
 * KeywordItemsRenderer reports it would display, so keywords it does not display leave the bool
 * false.
 */
using solnerex.core;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    internal sealed class UnitAnimateHasKeywords : VersionedSubscriber<CardTextLookup>
    {
        private static readonly int HasKeywords = Animator.StringToHash("HasKeywords");

        [SerializeField]
        private KeywordItemsRenderer keywordRenderer = null;

        private Animator animator;

        protected override void start()
        {
            animator = GetComponent<Animator>();
        }
        
        protected override void dirtyUpdate()
        {
            animator.SetBool(HasKeywords, hasKeywords(model));
        }

        /// <summary>
        /// Returns true at the first displayable keyword and false for an empty list;
        /// keywordRenderer must be assigned in the inspector before this runs.
        /// </summary>
        private bool hasKeywords(CardTextLookup data)
        {
            var keywords = data.Keywords;
            for (int i = 0; i < keywords.Count; i++)
            {
                if (keywordRenderer.DisplayKeyword(keywords[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
