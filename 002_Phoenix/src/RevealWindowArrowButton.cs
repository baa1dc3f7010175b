/*
 * Each frame, shows the arrow only when its direction has somewhere to go: forward when another
 * page starts before AllItemsCount, back when startingIndex is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

// Used to display the arrow buttons on a reveal dialog
public class RevealWindowArrowButton : MonoBehaviour
{

	public bool IncrementArrow;
	public RevealDialogRenderer RevealDialog;
	public Button ArrowButton;
	bool isSelectable;

	void Update () 
	{ 
		if (this.gameObject.activeInHierarchy)
		{
			if (this.IncrementArrow)
			{
				isSelectable = this.RevealDialog.startingIndex + this.RevealDialog.indexChangeAmount < this.RevealDialog.AllItemsCount;
			}
			else
			{
				isSelectable = this.RevealDialog.startingIndex > 0;
			}
			this.ArrowButton.gameObject.SetActive(isSelectable);
		}
	}
}
