/*
 * Builds DeckValidator instances for constructed and draft decks. Deck-wide rules see all
 * non-avatar piles summed, and pile rules are keyed by "GeneralPile" and "SideboardPile". The base
 * sets cap pile sizes, and the full validators add a minimum general pile size and ManaRule. The
 * constructed validators also check ownership against the player's Collection. The basic mana IDs
 * are gathered once from the archetype registry and passed to InstanceRule and to the ownership
 * rules.
 */
using System.Collections.Generic;
using System.Linq;
using deckbuilder;
using deckeditor.data;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using phoenix.data;
using phoenix.DeckEditor.composition;

namespace phoenix.data.deck.validation
{
    public static class DeckValidationFactory
    {
        private static HashSet<ArchetypeID> _basicMana;

        /// <summary>
        /// Built on first access and then cached for the rest of the run, so archetypes registered
        /// after that are not included. It holds each PhoenixCardArchetype whose card type is
        /// marked IsFreeMana.
        /// </summary>
        private static HashSet<ArchetypeID> BasicMana
        {
            get
            {
                if (_basicMana == null)
                {
                    _basicMana = new HashSet<ArchetypeID>();
                    var archetypes = Archetypes.Find();

                    foreach (var kvp in archetypes.All)
                    {
                        var phoenixCardArch = kvp.Value as PhoenixCardArchetype;
                        if (phoenixCardArch != null && phoenixCardArch.CardTypeData.IsFreeMana)
                        {
                            _basicMana.Add(kvp.Key);
                        }
                    }
                }
                return _basicMana;
            }

        }

        //Deck creation rules used to build new decks
        private static IDeckRule[] BaseConstructedDeckRules()
        {
            return new IDeckRule[] { new InstanceRule(4, BasicMana) };
        }

        /// <summary>
        /// Returns a new dictionary and new arrays on every call, so callers can rebuild entries
        /// without affecting other validators.
        /// </summary>
        private static Dictionary<string, IDeckRule[]> BaseConstructedPileRules()
        {
            return new Dictionary<string, IDeckRule[]>
                {
                    { "GeneralPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Default.MaxDeckCount) } },
                    { "SideboardPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Default.MaxSideboardCount) } },
                };
        }

        /// <summary>
        /// For decks being edited: ownership can be switched off through ownershipData, and there
        /// is no minimum size or mana rule, so a partial deck can pass.
        /// </summary>
        public static DeckValidator GetConstructedInProgressValidator(OwnershipData ownershipData)
        {
            var deckRules = Enumerable.Concat(BaseConstructedDeckRules(), new IDeckRule[]{
				new InProgressOwnedData(Finder.FindOrThrow<Collection>().CardCounts, BasicMana, ownershipData)
            });

            return new DeckValidator(deckRules.ToArray(), BaseConstructedPileRules());
        }

        /// <summary>
        /// The full constructed check: the base rules plus ownership, a minimum general pile size
        /// and ManaRule with bounds 1/3 and 2/3.
        /// </summary>
        public static DeckValidator GetConstructedValidator()
        {
            var deckRules = Enumerable.Concat(BaseConstructedDeckRules(), new IDeckRule[]{
				new OwnedRule(Finder.FindOrThrow<Collection>().CardCounts, BasicMana)
            });

            var pileRules = BaseConstructedPileRules();

			var newGeneralPileRules = Enumerable.Concat(pileRules["GeneralPile"], new IDeckRule[]{
				new MinCountRule(DeckConstants.Default.MinDeckCount),
				new ManaRule(1.0f/3, 2.0f/3)
			});
			
			// Only the general pile gets the extra rules; the sideboard keeps just its maximum
			// count.
			var finalPileRules =  new Dictionary<string, IDeckRule[]>{
				{ "GeneralPile", newGeneralPileRules.ToArray() },
				{ "SideboardPile", pileRules["SideboardPile"] }
			};

            return new DeckValidator(deckRules.ToArray(), finalPileRules);
        }

        /// <summary>
        /// Takes draft or constructed limits from configMode, then adds the same minimum-size and
        /// mana rules. There is no ownership rule, so unowned cards do not fail a sample hand.
        /// </summary>
        public static DeckValidator GetSampleHandValidator(DeckBuilderConfig.Mode configMode)
        {
            var minCount = configMode == DeckBuilderConfig.Mode.Draft ? DeckConstants.Draft.MinDeckCount : DeckConstants.Default.MinDeckCount;

			var pileRules = configMode == DeckBuilderConfig.Mode.Draft ? BaseDraftPileRules() : BaseConstructedPileRules();

			var newGeneralPileRules = Enumerable.Concat(pileRules["GeneralPile"], new IDeckRule[]{
				new MinCountRule(minCount),
				new ManaRule(1.0f/3, 2.0f/3)
			});

			var finalPileRules = new Dictionary<string, IDeckRule[]>{
				{ "GeneralPile", newGeneralPileRules.ToArray() },
				{ "SideboardPile", pileRules["SideboardPile"] }
			};

            return new DeckValidator(configMode == DeckBuilderConfig.Mode.Draft ? BaseDraftDeckRules() : BaseConstructedDeckRules(), finalPileRules);
        }

        /// <summary>
        /// Only the base limits apply, so an imported deck with unowned cards or too few cards
        /// still passes.
        /// </summary>
        public static DeckValidator GetImportValidator()
        {
            return new DeckValidator(BaseConstructedDeckRules(), BaseConstructedPileRules());
        }


        //DRAFT DECK STUFF
        private static IDeckRule[] BaseDraftDeckRules()
        {
            return new IDeckRule[]
			{
			};
        }

        private static Dictionary<string, IDeckRule[]> BaseDraftPileRules()
        {
            return new Dictionary<string, IDeckRule[]>
                {
                    { "GeneralPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Draft.MaxDeckCount) } },
                    { "SideboardPile", new IDeckRule[] { new MaxCountRule(DeckConstants.Draft.MaxSideboardCount) } },
                };
        }
        /// <summary>
        /// Only the pile maximums apply, so an unfinished draft deck passes.
        /// </summary>
        public static DeckValidator GetInProgressDraftValidator()
        {
            return new DeckValidator(BaseDraftDeckRules(), BaseDraftPileRules());
        }

        /// <summary>
        /// The draft version of GetConstructedValidator, without an ownership rule.
        /// </summary>
        public static DeckValidator GetDraftValidator()
        {
            var deckRules = BaseDraftDeckRules();

            var pileRules = BaseDraftPileRules();

            var newGeneralPileRules = Enumerable.Concat(pileRules["GeneralPile"], new IDeckRule[]{
				new MinCountRule(DeckConstants.Draft.MinDeckCount),
				new ManaRule(1.0f/3, 2.0f/3)
			});

            var finalPileRules = new Dictionary<string, IDeckRule[]>{
				{ "GeneralPile", newGeneralPileRules.ToArray() },
				{ "SideboardPile", pileRules["SideboardPile"] }
			};

            return new DeckValidator(deckRules, finalPileRules);
        }
    }
}
