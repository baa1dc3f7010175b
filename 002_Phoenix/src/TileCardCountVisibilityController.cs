/*
 * Each time the subscribed archetype stack changes, a coroutine checks once per frame until the
 * archetype renderer has at least one child, then shows the count display.
 */
using phoenix.data;
using phoenix.deckEditor;
using System.Collections;
using UnityEngine;


public class TileCardCountVisibilityController: Subscriber<ArchetypeStack>
{
    public GameObject CountDisplay;
    public GameObject ArchRenderer;

    protected override void modelChanged()
    {
        StartCoroutine(waitForLoadedArchetype());
    }

    IEnumerator waitForLoadedArchetype()
    {
        while (ArchRenderer.transform.childCount == 0)
            yield return null;
        CountDisplay.SetActive(true);
    }
}
