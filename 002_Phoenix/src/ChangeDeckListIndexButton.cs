/*
 * Forwards a click to SelectView.ChangeItemListIndex, passing whether this button increments.
 */
using UnityEngine;

public class ChangeDeckListIndexButton : MonoBehaviour
{
    public bool IsIncrementButton;
    public DeckSelectView SelectView;

    public void clicked()
    {
        this.SelectView.ChangeItemListIndex(IsIncrementButton);
    }
}
