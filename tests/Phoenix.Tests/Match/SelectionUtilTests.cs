/*
 * Tests SelectionUtil's extension methods on selection nodes. An attack offer is walked through
 * two attackers to check prior selections and cancelling. A hand-built action choice checks how
 * its actions are split by attack, targeting and trigger type. A target's hint strength is checked
 * when the server gave no hint.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.match;
using phoenix.util;
using solnerex.core.match.selection.messages;
using solnerex.core.abilities;
using solnerex.core.match;
using solnerex.core.match.ability;
using solnerex.core.match.selection;
using Xunit;

namespace Phoenix.Tests.Match
{
    public class SelectionUtilTests : TestEngine
    {
        /// An entity's action choice as the server offers it.
        class ActionChoice : IActionSelection
        {
            /// <summary>
            /// The tests set only AvailableAbilities; every other member returns a fixed value.
            /// </summary>
            public IList<SelectableAction> AvailableAbilities { get; set; }
            public ISelectionNode Parent => null;
            public bool MayCancel => true;
            public AbilityID SelectedAbility => null;
            public void Select(AbilityID ability) {}
            public void Unselect() {}
            public ISelectionNode PeekNode(AbilityID ability) => null;
        }

        [Fact]
        public void ThePriorSelectionsOfATargetChoiceAreTheAttackersDeclaredAlongItsOfferAndCancellingGoesBackToTheOffer()
        {
            var selection = Create<Selection>();
            var target = new List<EntityID> { new EntityID(20) };
            // Attackers 7 and 9 share the same one-entry target list, entity 20.
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>> { { new EntityID(7), target }, { new EntityID(9), target } }, (attacker, defender) => { });
            selection.CurrentOffer = offer;
            selection.CurrentChoice = offer;
            // Declares 7 at 20, then selects 9 and advances to 9's target choice.
            offer.Select(new EntityID(7));
            offer.Advance();
            ((IEntityListSelection)selection.CurrentChoice).Select(new EntityID(20));
            offer.Advance();
            offer.Select(new EntityID(9));
            offer.Advance();

            // The prior selections hold only the earlier declared attacker, 7, and not 9, whose
            // target is still being chosen.
            Assert.Equal(new[] { new EntityID(7) }, selection.CurrentChoice.GetAllPriorSelections());
            Assert.False(((IEntityListSelection)selection.CurrentChoice).IsCompulsoryChoice());

            // After cancelling, 7's declaration remains, so only 9 is left to choose from at the
            // offer.
            offer.CancelToStart();
            Assert.Same(offer, selection.CurrentChoice);
            Assert.Same(offer, offer.Current);
            Assert.Equal(new[] { new EntityID(9) }, offer.AvailableSelections);
        }

        [Fact]
        public void AnActionChoiceSortsItsAttackFromItsTargetingAndActivatedAbilities()
        {
            var none = new List<EntityID>();
            // Attack and bolt target entity 2, while heal, feast and cancel target nothing. Feast
            // is a KILLER trigger. Cancel alone has the last constructor flag set.
            var attack = new SelectableAction(SelectionConstants.AttackAbility, AbilityTriggerType.ACTIVATED, new List<EntityID> { new EntityID(2) }, false);
            var bolt = new SelectableAction(new AbilityID("ability.bolt"), AbilityTriggerType.ACTIVATED, new List<EntityID> { new EntityID(2) }, false);
            var heal = new SelectableAction(new AbilityID("ability.heal"), AbilityTriggerType.ACTIVATED, none, false);
            var onKill = new SelectableAction(new AbilityID("ability.feast"), AbilityTriggerType.KILLER, none, false);
            var cancel = new SelectableAction(new AbilityID("ability.cancel"), AbilityTriggerType.ACTIVATED, none, true);
            var choice = new ActionChoice { AvailableAbilities = new List<SelectableAction> { attack, bolt, heal, onKill, cancel } };

            Assert.Equal(new[] { attack }, choice.AttackActions());
            Assert.Equal(new[] { attack, bolt }, choice.TargetingActions());
            Assert.Equal(new[] { bolt }, choice.NonAttackTargetingActions());
            // The boolean argument and cancel's flag decide which non-targeting actions appear:
            // cancel is in the first list, feast in the second, and heal in both.
            Assert.Equal(new[] { heal, cancel }, choice.ActivatedAbilities(false));
            Assert.Equal(new[] { heal, onKill }, choice.TargetingActivatedAbilities(true));
            Assert.Equal(new[] { cancel }, choice.NonTargetingActivatedAbilities());
            Assert.False(choice.ContainsOnlyUnitAttacks());
            // An action list holding only the attack counts as only unit attacks; adding the other
            // actions does not.
            Assert.True(new ActionChoice { AvailableAbilities = new List<SelectableAction> { attack } }.ContainsOnlyUnitAttacks());
        }

        [Fact]
        public void AnEntityWithoutAServerHintIsANormalTarget()
        {
            var available = new HashSet<EntityID> { new EntityID(7) };
            // The offer's map is empty and 7 is only in the available set, so no server hint
            // applies to it.
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>>(), (a, d) => { });
            Assert.Equal(TargetStrength.Normal, SelectionUtil.HintStrength(new EntityID(7), offer, available));
        }
    }
}
