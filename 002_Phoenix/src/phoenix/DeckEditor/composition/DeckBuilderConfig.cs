/*
 * Gathers what a deck editing session needs, chosen once in the constructor from the edit mode. It
 * picks an editor model, a validator for the deck while it is being edited and another for the
 * finished deck, and keeps the deck to load. The model is built first because the in-progress
 * validator reads ownership data from the model's composition. The draft sidedeck flag overrides
 * the mode and forces both draft validators. A mode without a case throws NotImplementedException.
 */
using System.Linq;
using solnerex.core.deck;
using deckeditor.data;
using phoenix.data.deck.validation;
using phoenix.deckEditor;

namespace phoenix.DeckEditor.composition
{
    public class DeckBuilderConfig
    {
        public enum Mode
        {
            Collection,
            Draft,
            Forge,
            Sidedeck
        }

        public readonly DeckValidator InProgressValidator;
        public readonly DeckValidator Validator;
        public readonly IDeckEditorModel Model;
        public readonly DeckComponent DeckToLoad;

        public readonly bool IsNewDeck;

        public readonly Mode SelectedMode;

        public readonly bool IsDraftSidedeck;

        public DeckBuilderConfig(Mode selectedMode, DeckComponent deck, bool isDraftSidedeck = false)
        {
            SelectedMode = selectedMode;

            // Must run before the in-progress validator is chosen, since that reads OwnershipData
            // from this model's composition.
            Model = getModel(selectedMode);
            InProgressValidator = getInProgressValidator(selectedMode, isDraftSidedeck, Model.Composition.GetOne<OwnershipData>());
            Validator = getValidator(selectedMode, isDraftSidedeck);

            DeckToLoad = deck;
            // A deck counts as new when it is null or every pile is empty. A deck with no piles at
            // all also counts, since All is true for an empty collection.
            IsNewDeck = deck == null || deck.Piles.All(pile => pile.Value.IsEmpty());

            IsDraftSidedeck = isDraftSidedeck;
        }

        private static IDeckEditorModel getModel(Mode mode)
        {
            switch(mode)
            {
                case Mode.Collection:
                    return new EditDeckFromCollection();

                case Mode.Draft:
                case Mode.Forge:
                    return new EditDeckFromDraft();

                case Mode.Sidedeck:
                    return new EditDeckFromSidedeck();

                default:
                    throw new System.NotImplementedException("No model provided for deck edit mode " + mode);
            }
        }

        /// <summary>
        /// Draft and Forge share the draft rules, while Collection and Sidedeck use constructed
        /// rules checked against the player's owned cards. The drafting flag wins over any mode.
        /// </summary>
        private static DeckValidator getInProgressValidator(Mode mode, bool drafting, OwnershipData ownershipData)
        {
            if(drafting)
            {
                return DeckValidationFactory.GetInProgressDraftValidator();
            }

            switch(mode)
            {
                case Mode.Collection:
                    return DeckValidationFactory.GetConstructedInProgressValidator(ownershipData);

                case Mode.Draft:
                case Mode.Forge:
                    return DeckValidationFactory.GetInProgressDraftValidator();

                case Mode.Sidedeck:
                    return DeckValidationFactory.GetConstructedInProgressValidator(ownershipData);

                default:
                    throw new System.NotImplementedException("No DeckValidator provided for deck edit mode " + mode);
            }
        }

        /// <summary>
        /// Follows the same mode mapping as getInProgressValidator but returns the final
        /// validators, which take no ownership data.
        /// </summary>
        private static DeckValidator getValidator(Mode mode, bool drafting)
        {
			if (drafting)
			{
				return DeckValidationFactory.GetDraftValidator();
			}

            switch(mode)
            {
                case Mode.Collection:
                    return DeckValidationFactory.GetConstructedValidator();

                case Mode.Draft:
                case Mode.Forge:
                    return DeckValidationFactory.GetDraftValidator();

                case Mode.Sidedeck:
                    return DeckValidationFactory.GetConstructedValidator();

                default:
                    throw new System.NotImplementedException("No DeckValidator provided for deck edit mode " + mode);
            }
        }
    }
}
