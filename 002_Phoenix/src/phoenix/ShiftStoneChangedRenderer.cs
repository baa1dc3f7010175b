/*
 * Displays the stone amount from the open pack model whenever this view of the phoenix stone
 * wallet refreshes.
 */
using solnerex.core;
using solnerex.core.commerce;
using phoenix;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix {
public class ShiftStoneChangedRenderer : VersionedView<ICurrencyWallet> {

	public int DefaultIncrement = 100;

	protected override void Start ()
	{
		base.Start ();
		Model = Finder.FindOrThrow<WalletProvider> ().Get ((int)phoenix.commerce.CurrencyTypes.PhoenixStones);	
	}
	protected override void dirtyUpdate ()
	{
		Text text = GetComponent<Text> ();
		int changeAmount = Finder.FindOrThrow<OpenPackModel> ().GetStoneChangeAmount ();
		// When the change equals the full wallet balance, for example 100 against 100,
		// DefaultIncrement is shown instead.
		if (changeAmount == Model.GetValue ()) {
			text.text = DefaultIncrement.ToString ();
		} else {
			text.text = changeAmount.ToString ();	
		}
	}
}
}
