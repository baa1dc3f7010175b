/*
 * Keeps a tooltip showing the deck pile's card count: Start creates the tooltip through the
 * required TriggeredInstantiator, and each later enable refreshes the localized count.
 */
using UnityEngine;
using phoenix.match.layout;

[RequireComponent(typeof(TriggeredInstantiator))]
public class DeckCountTooltipRenderer : MonoBehaviour {
	public DeckPileCardArea DeckArea;
	
	private HackyStringTooltip tooltip;
	
	// Use this for initialization
	void Start () {
		if (tooltip == null) {
			tooltip = GetComponent<TriggeredInstantiator>().Instantiate<HackyStringTooltip>();
		}
		
		tooltip.Data = string.Format(L.LT("playmat.deckcount.tooltip"), DeckArea.Cards.Count);
	}
	
	void OnEnable () {
		// The first OnEnable runs before Start, when no tooltip exists yet.
		if (tooltip != null) {
			tooltip.Data = string.Format(L.LT("playmat.deckcount.tooltip"), DeckArea.Cards.Count);
		}
	}
}
