/*
 * Drives a deck tile's premium visuals from its ArchetypeStack. It shows the premium effect for
 * premium archetypes, hides pips for free-mana cards, lights pips by count and tells the animator
 * when all premium slots are filled.
 */
using phoenix.data.deck;
using UnityEngine;
using solnerex.core.ui;
using phoenix.deckEditor;

namespace phoenix.DeckEditor
{
	public class DeckTilePremiumController : VersionedSubscriber<ArchetypeStack>
	{
		[SerializeField, Tooltip("Root gameobject for all pips and pip sockets")]
		GameObject pipsRoot;

		[SerializeField, Tooltip("Gameobjects of the count pips")]
		GameObject[] premiumPips;

		[SerializeField]
		Animator premiumEffectAnimator;

		readonly int hashFullPremium = Animator.StringToHash("FullPremium");

		protected override void dirtyUpdate()
		{
			bool isPremium = Model.Archetype.CardTypeData.IsPremium;
			premiumEffectAnimator.gameObject.SetActive(isPremium);

			bool pipsEnabled = !Model.Archetype.CardTypeData.IsFreeMana;
			pipsRoot.SetActive(pipsEnabled);

			int premiumCount = Model.CommonArchetype.CardTypeData.IsPremium ? Model.CommonCount : Model.PremiumCount;

			// Pips light from the left: with three pips and a count of 2, pips 0 and 1 show.
			for (int i = 0; i < premiumPips.Length; i++)
			{
				premiumPips[i].SetActive(pipsEnabled && premiumCount > i);
			}

			// Counts as full when PremiumCount reaches the pip count, or, for a premium card with
			// pips hidden, always.
			bool filledPremiumSlots = (pipsEnabled && Model.PremiumCount >= premiumPips.Length) || (!pipsEnabled && isPremium);
			if (isPremium)
			{
				premiumEffectAnimator.SetBool(hashFullPremium, filledPremiumSlots);
			}
		}
	}
}
