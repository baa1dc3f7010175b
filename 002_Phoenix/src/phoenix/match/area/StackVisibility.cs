/*
 * Shows the stack area's cards only when the top card on the stack is not controlled by player
 * one, checking this every frame once the match entities exist.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.match;
using phoenix.match.layout;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.area
{
    /// <summary>
    /// Controls the visibility of a player's cards in the stack.
    /// </summary>
    [RequireComponent(typeof(CardArea))]
    class StackVisibility : MonoBehaviour
    {
        TopCardArea area;

        void Awake()
        {
            area = GetComponent<TopCardArea>();
        }

        IEnumerator Start()
        {
            AnimationMatchData match = AnimationMatchData.Find();

            // Wait until entities are initialized.
            while (match.Entities == null)
                yield return null;

            // Checks again every frame for as long as the coroutine runs, so the area follows each
            // change to the stack.
            while (true)
            {
                updateTopCard(match.Entities);
                yield return null;
            }
        }

        void updateTopCard(PhoenixEntities entities)
        {
            int theirCount = entities.Stack.Children.Count;
            bool someoneCountered = theirCount > 0;
            // The last child is the top card: a stack of [player one card, opponent card] shows
            // cards, [opponent card, player one card] hides them, and an empty stack hides them.
            bool lastIsTheirs = someoneCountered ? entities.Stack.Children[entities.Stack.Children.Count - 1].ControlledBy(entities.Player1.Player) == false : false;

            bool showCards = lastIsTheirs;
            area.ShowCards = showCards;
        }
    }
}
