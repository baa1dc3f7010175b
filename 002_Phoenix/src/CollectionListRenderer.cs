/*
 * Pages through Entities in windows of indexChangeAmount (8) items, copying the current window
 * into the ItemList's Data whenever the increment or decrement button is clicked. Awake wires the
 * click listeners, and startingIndex is the paging state that both handlers change before
 * rebuilding the list.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.layout.itemlist;
using solnerex.core.match;
using solnerex.core.events;
using System.Linq;
using solnerex.core.layout;

public class CollectionListRenderer : MonoBehaviour 
{

    public ItemList CollectionEntitiesList;
    public Transform IncrementButton;
    public Transform DecrementButton;

    public List<EntityComponent> Entities = new List<EntityComponent>();

    public readonly int indexChangeAmount = 8;
    public int startingIndex;


    void Awake()
    {
        IncrementButton.AddListener<MouseClickEvent>(() => incrementList());
        DecrementButton.AddListener<MouseClickEvent>(() => decrementList());
    }


	// Use this for initialization
	void Start () 
    {
        Debug.Log("Do we have a list count already from somewhere? " + CollectionEntitiesList.Data.Count);
	}

    void incrementList()
    {
        // Advances only if the next window would still start inside Entities: with 20 entities and
        // startingIndex 16, 24 is not below 20, so the index stays.
        if (startingIndex + indexChangeAmount < Entities.Count)
        {
            startingIndex += indexChangeAmount;
        }

        updateCollectionEntitiesList();
    }

    void decrementList()
    {
        startingIndex = Mathf.Max(0, startingIndex - indexChangeAmount);

        updateCollectionEntitiesList();
    }

    void updateCollectionEntitiesList()
    {
        CollectionEntitiesList.Data.Clear();

        for (int i = startingIndex; i < Mathf.Min(startingIndex + indexChangeAmount, Entities.Count); i++)
        {
            CollectionEntitiesList.Data.Add(Entities[i]);
        }
    }
}
