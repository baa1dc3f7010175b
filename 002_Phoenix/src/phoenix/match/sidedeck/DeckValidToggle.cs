/*
 * On each dirty update, validates the deck being edited and shows exactly one of two objects, one
 * for a valid deck and one for an invalid deck.
 */
using deckeditor.data;
using UnityEngine;
using solnerex.core.localization;
using solnerex.core;
using solnerex.core.data.composition;

namespace phoenix.match.sidedeck
{
    internal sealed class DeckValidToggle : VersionedSubscriber<DeckAndSideboardCards>
    {
        [SerializeField]
        private GameObject valid;

        [SerializeField]
        private GameObject invalid;

        protected override void dirtyUpdate()
        {
            DeckEditScene des = Finder.FindOrThrow<DeckEditScene>();
            // Only the in-progress piles are validated.
            bool isValid = des.Validator.Validate(des.Model.InProgressPiles);
            valid.SetActive(isValid);
            invalid.SetActive(!isValid);
        }
    }
}
